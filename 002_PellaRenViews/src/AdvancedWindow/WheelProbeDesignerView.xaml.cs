/*
 * Code-behind for a wheel probe designer panel with the same keyboard and focus scheme as the
 * tracker view. Enter or Space during an operation of the wheel setup view model marks the
 * hardware button as pressed, and Escape cancels a running wheel calibration through the progress
 * panel's view model. The control and its camera pair view are made focusable, and tab changes and
 * the snap and verify buttons move focus so the KeyUp handlers keep receiving keys.
 */
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using PellaRen.Common.Models.App;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Views.AdvancedWindow
{
	/// <summary>
	/// Interaction logic for WheelProbeDesignerView.xaml
	/// </summary>
	public partial class WheelProbeDesignerView : UserControl  
    {
		#region Constructors and Finalizer

		public WheelProbeDesignerView()
		{
			InitializeComponent();

            KeyUp += simulateHardwareInterface;
            KeyUp += WheelProbeDesignerView_CancelWheelCalibration;

            Focusable = true;
            CameraPairView.Focusable = true;
        }

    #endregion

    #region Methods

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // As in the tracker view, Enter and Space both count as a press only while
            // IsPerfOperation is set.
            if ((e.Key == Key.Return || e.Key == Key.Space)
                && MainViewModel.Current.AdvancedSettingsViewModel.WheelTGSetupContainerViewModel.IsPerfOperation)
            {
                HardwareInterface.IsButtonPressed = true;
            }
        }

        private void WheelProbeDesignerView_CancelWheelCalibration(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The cast gives null when the panel is unbound or bound to another type, and the
                // handler then returns without acting.
                var vm = this.MainProgressPanel.DataContext as WheelTGSetupContainerViewModel;
                if (vm == null) return;

                if (vm.IsCalibratingWheel && vm.CancelWheelCalibrationCommand.CanExecute(null))
                {
                    vm.CancelWheelCalibrationCommand.Execute(null);
                }
            }
        }

        #endregion
        #region Event handling

        private void SnapAndCalibrateButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            // Both action buttons focus the camera pair view first and then show the second tab
            // (index 1).
            MainTabControl.SelectedIndex = 1;
        }

        private void VerifyCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void DebugBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void MainTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            Focus();
        }

        #endregion
    }
}
