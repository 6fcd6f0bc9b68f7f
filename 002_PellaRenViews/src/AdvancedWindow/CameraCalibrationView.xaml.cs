/*
 * Drives the camera calibration panel: one button opens the new-calibration flyout, and two paths
 * open a separate capture window for the selected camera pair. Picking the first list entry asks
 * for confirmation and clears the pair's current calibration. It then wraps the pair in a fresh
 * preview view model and a create-calibration view model, and starts capturing. The verification
 * button follows the same construction with a verify view model, without confirmation or clearing.
 * Both paths read the view model from MainGrid.DataContext, so that context must be a
 * CameraCalibrationViewModel or the cast throws.
 */
namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CameraCalibrationView.xaml
    /// </summary>
    public partial class CameraCalibrationView
    {
        public CameraCalibrationView()
        {
            this.InitializeComponent();
        }

        private void CreateCalibrationPopupButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.NewCalibrationFlyout.IsOpen = true;
        }

        private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var listView = (System.Windows.Controls.ListView)sender;

            // Only the first entry acts. Any other selection is left as it is.
            if (listView.SelectedIndex == 0)
            {
                System.Windows.MessageBoxResult result = DevExpress.Xpf.Core.DXMessageBox.Show(
                        "This will clear the cameras current calibration. Continue?", "Create New Calibration",
                        System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation);

                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    // The cast throws InvalidCastException if MainGrid holds a different context.
                    // Clearing happens only after Yes, so No leaves the existing calibration
                    // untouched.
                    var cameraCalibrationVm = (Common.ViewModels.CameraCalibrationViewModel)this.MainGrid.DataContext;
                    cameraCalibrationVm.ClearSelectedCameraCalibration();

                    var selectedCameraPair = cameraCalibrationVm.SelectedCameraPair;
                    var cameraPairPreviewVm = new Common.ViewModels.CameraPairPreviewViewModel(selectedCameraPair.Pair);
                    var createCalibrationVm = new Common.ViewModels.CreateCalibrationViewModel(cameraPairPreviewVm);

                    var createCalibrationWindow = new CreateCalibrationWindow(createCalibrationVm);
                    // Show is modeless and returns at once, so capturing starts while the window
                    // is already open.
                    createCalibrationWindow.Show();

                    createCalibrationVm.StartCapturing();
                }

                // The selection is cleared, so choosing the item again raises SelectionChanged.
                listView.SelectedIndex = -1;
            }
        }

        private void CameraCalibrationView_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void CameraCalibrationView_OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {

        }

        /// <summary>
        /// Each click builds a new preview view model and a new window for whichever pair is
        /// selected at that moment.
        /// </summary>
        private void VerificationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var cameraCalibrationVm = (Common.ViewModels.CameraCalibrationViewModel)this.MainGrid.DataContext;
            var selectedCameraPair = cameraCalibrationVm.SelectedCameraPair;
            var cameraPairPreviewVm = new Common.ViewModels.CameraPairPreviewViewModel(selectedCameraPair.Pair);
            var verifyCalibrationVm = new Common.ViewModels.VerifyCalibrationViewModel(cameraPairPreviewVm);

            var verificationWindow = new VerifyCalibrationWindow(verifyCalibrationVm);
            verificationWindow.Show();

            verifyCalibrationVm.StartCapturing();
        }
    }
}
