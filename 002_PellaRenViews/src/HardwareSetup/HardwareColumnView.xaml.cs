/*
 * Code-behind for a hardware column with trackers and cameras lists. A selection change in either
 * list turns off that list's enabled flag on the shared HardwareColumnViewModel, closes the
 * matching flyout and sets the selection index to -1.
 */
using PellaRen.Common.ViewModels;
using System.Windows.Controls;

namespace PellaRen.Views.HardwareSetup
{
    public partial class HardwareColumnView : UserControl
    {
        public HardwareColumnView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The DataContext is cast directly, so this throws if it is not a HardwareColumnViewModel.
        /// </summary>
        private void TrackersListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((HardwareColumnViewModel)this.TrackersListView.DataContext).TGListViewEnabled = false;
            this.TrackerFlyout.IsOpen = false;
            ((HardwareColumnViewModel)this.TrackersListView.DataContext).TGListSelIndex = -1;
        }

        private void CamerasListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((HardwareColumnViewModel)this.CamerasListView.DataContext).CPListViewEnabled = false;
            this.NewCalibrationFlyout.IsOpen = false;
            ((HardwareColumnViewModel)this.CamerasListView.DataContext).CPListSelIndex = -1;
        }
    }
}
