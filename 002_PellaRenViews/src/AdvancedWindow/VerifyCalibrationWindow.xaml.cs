/*
 * Hosts calibration verification for one camera pair. The view model passed in becomes the data
 * context and is kept in a field; it must be a VerifyCalibrationViewModel or the constructor
 * throws. Releasing Return or Space sets HardwareInterface.IsButtonPressed, standing in for the
 * physical button. Releasing Escape cancels a verification in progress. Focus is moved to the
 * camera pair view on load and by the verify button, and closing runs the back command and stops
 * listening for the hardware trigger.
 */
using System.ComponentModel;
using DevExpress.Xpf.Core;
using PellaRen.Common.Models.App;
using PellaRen.Common.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for VerifyCalibrationWindow.xaml
    /// </summary>
    public partial class VerifyCalibrationWindow : DXWindow
    {
        private readonly VerifyCalibrationViewModel viewModel;

        public VerifyCalibrationWindow()
        {
            this.InitializeComponent();
        }

        public VerifyCalibrationWindow(INotifyPropertyChanged viewModel)
        {
            // The context is assigned before InitializeComponent, so it is in place when the XAML
            // content is built.
            this.DataContext = viewModel;

            this.viewModel = (VerifyCalibrationViewModel)this.DataContext;

            Loaded += VerifyCalibrationWindow_Loaded;

            this.KeyUp += simulateHardwareInterface;
            this.KeyUp += VerifyCalibrationWindow_CancelVerificationProgress;

            this.InitializeComponent();

            this.Activate();

            // The view must be focusable for the later Focus calls to give it keyboard focus.
            this.CameraPairView.Focusable = true;
        }

        private void VerifyCalibrationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.CameraPairView.Focus();
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                HardwareInterface.IsButtonPressed = true;
            }
        }

        private void VerifyCalibrationWindow_CancelVerificationProgress(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var verificationViewModel = this.DataContext as VerifyCalibrationViewModel;

                if (verificationViewModel == null)
                {
                    return;
                }

                // Cancellation runs only when a verification is in progress and the command allows
                // it.
                if (verificationViewModel.VerificationInProgress && verificationViewModel.CancelVerificationCommand.CanExecute(null))
                {
                    verificationViewModel.CancelVerificationCommand.Execute(null);
                }
            }
        }

        private void VerifyCalibrationButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.CameraPairView.Focus();
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CameraCalibrationView_OnKeyUp(object sender, KeyEventArgs e)
        {
            this.KeyUp -= this.CameraCalibrationView_OnKeyUp;
        }

        private void VerificationWindowClosed(object sender, CancelEventArgs e)
        {
            // The back command runs before the hardware trigger listener is ended.
            viewModel.BackButtonCommand.Execute(null);
            HardwareInterface.EndListenHardwareTrigger();
        }
    }
}
