/*
 * Constructs the drive measurement view by loading its XAML layout; no other behaviour runs here.
 */
using System.Windows.Controls;

namespace PellaRen.Views.Measurement
{
    /// <summary>
    /// Interaction logic for DriveView.xaml
    /// </summary>
    public partial class DriveView : UserControl
    {
        public DriveView()
        {
            this.InitializeComponent();
        }

        void ResizeStackPanel()
        {
        }
    }
}
