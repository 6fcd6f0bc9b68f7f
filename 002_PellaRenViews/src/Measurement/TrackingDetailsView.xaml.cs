/*
 * Constructs the tracking details view by loading its XAML layout.
 */
using System.Windows.Controls;

namespace PellaRen.Views.Measurement
{
    public partial class TrackingDetailsView : UserControl
    {
        public TrackingDetailsView()
        {
            this.InitializeComponent();
        }
    }
}
