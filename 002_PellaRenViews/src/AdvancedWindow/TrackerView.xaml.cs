/*
 * Code-behind for a tracker panel that turns key releases into operator actions and steers focus
 * between its tabs. Enter or Space during an operation marks the hardware button as pressed, and
 * Escape cancels a running sphere measurement through the progress panel's view model. These
 * handlers sit on the control's KeyUp, so the control and its camera pair view are made focusable,
 * and tab changes and the action buttons move focus so keys keep arriving. Edits in the tracker
 * grid reach the view model as a selected-tracker property change.
 */
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PellaRen.Common.Models.App;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
	/// <summary>
	/// Interaction logic for TrackerView.xaml
	/// </summary>
	public partial class TrackerView : UserControl 
    {
       
        public TrackerView()
		{
			InitializeComponent();

            // Both handlers run on every key release that reaches the control. One acts only on
            // Return or Space and the other only on Escape, so they never act on the same key.
            KeyUp += simulateHardwareInterface;
            KeyUp += TrackerView_CancelMeasureSphereOperation;

            Focusable = true;
            CameraPairView.Focusable = true;
        }

        #region Methods

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // Enter and Space count as a press only while IsPerfOperation is set, so no stale
            // press waits for the next operation.
            if ((e.Key == Key.Return || e.Key == Key.Space) && MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.IsPerfOperation)
            {
                HardwareInterface.IsButtonPressed = true;
            }
        }

        private void TrackerView_CancelMeasureSphereOperation(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var vm = this.MainProgressPanel.DataContext as TrackerViewPreviewViewModel;
                if (vm == null) return;

                // Cancelling needs both an active measurement and the command's consent, and
                // Escape at any other time is ignored.
                if (vm.IsMeasuringSphere && vm.CancelSphereMeasurementCommand.CanExecute(null))
                {
                    vm.CancelSphereMeasurementCommand.Execute(null);
                }
            }

        }

        #endregion
        #region Event handling

        private void MainTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            Focus();
        }

        private void SphereFitButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            // Index 1 is the second tab; the sphere fit, snap and verify buttons all focus the
            // camera pair view and then switch to it.
            MainTabControl.SelectedIndex = 1;
        }

        private void SnapCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void VerifyCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void TrackerTableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (this.MainTabControl.DataContext is TrackerViewPreviewViewModel)
            {
               ((TrackerViewPreviewViewModel)this.MainTabControl.DataContext).OnSelTrackerPropChanged(this, System.EventArgs.Empty);
            }
        }

        private void GenDebSphereBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        #endregion

    }
}
