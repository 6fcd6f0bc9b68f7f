/*
 * Code-behind for the drive content view that only builds its XAML-declared components.
 */
using System.Windows.Controls;

namespace PellaRen.Views.Measurement
{
    public partial class DriveContentView : UserControl
    {
        public DriveContentView()
        {
            this.InitializeComponent();
        }
    }
}
