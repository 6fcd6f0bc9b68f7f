/*
 * Code-behind for the target configuration screen, covering three tasks. Return or Space key
 * releases act as the hardware button while a verification runs. The correct-imbalance workflow
 * opens WheelAlignmentDialog and saves the session when it finishes. When the view becomes visible
 * under the Offsets alignment convention and any column holds manually entered coordinates, the
 * user must either recompute all coordinates from offsets or navigate away. The
 * suppressOnNavigateWarnings flag links the visibility handler to the navigation it triggers.
 * Correction depends on an earlier verify run having produced WheelAlignmentResult with Shims.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.Enums;
using PellaRen.Common.ViewModels.WheelSetup;


namespace PellaRen.Views.TargetConfig
{
    /// <summary>
    /// Interaction logic for TrackerConfigurationView.xaml
    /// </summary>
    public partial class TrackerConfigurationView
    {
        /// <summary>
        /// This variable is used to suppress warnings raised when computed definition coordinates are manually
        /// changed and then you're switching between session -> target setup.
        /// </summary>
        bool suppressOnNavigateWarnings = false;

        public TrackerConfigurationView()
        {
            InitializeComponent();
            // Making the view focusable and focusing it lets it receive keyboard input, so the
            // KeyUp handler can fire.
            KeyUp += simulateHardwareInterface;
            Focusable = true;
            Focus();
        }

        /// <summary>
        /// This function binds the press and hold button (Enter key or Space bar key) to the button set
        /// in the hardware interface.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // Nothing happens unless the grid's DataContext is the container view model.
            if (!(TrackerGrid.DataContext is TGVerifyContainerViewModel tgVerifyVM))
                return;

            // Only Return or Space, and only while a verification is in progress, count as a
            // button press. This handler sets IsButtonPressed to true and never resets it.
            if ((e.Key == Key.Return || e.Key == Key.Space) &&
                tgVerifyVM.TGCoordinatesTab.ContentVM.VerifyInProgress)
            {
                Common.Models.App.HardwareInterface.IsButtonPressed = true;
            }
        }

        private void Imbalance_Click_Proxy(object sender, RoutedEventArgs e)
        {
            // Only clicks that originate on a Button are routed. The button's Tag string selects
            // the handler, and any other Tag is ignored.
            var button = e.OriginalSource as Button;
            if (button == null) return;

            var s = button.Tag?.ToString();
            switch (s)
            {
                case "VerifyImbalance_Click":
                    // The named button is passed as sender, so the target handler reads that
                    // button's DataContext rather than the clicked element's.
                    VerifyImbalance_Click(VerifyImbalanceButton, e);
                    break;
                case "CalculateImbalance_OnClick":
                    CalculateImbalance_OnClick(CalculateImbalanceButton, e);
                    break;
            }
        }
       
        private async void CalculateImbalance_OnClick(object sender, RoutedEventArgs e)
        {
            // Each check below shows a message and returns before anything changes, so no dialog
            // opens and nothing is saved unless every lookup succeeds.
            var tgVerifyVM = (sender as Button).DataContext as TrackerGroupVerifyViewModel;
            if (tgVerifyVM == null)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                return;
            }

            var activeSession = App.ActiveSession;
            if (activeSession == null)
            {
                MainViewModel.ShowMessage("No Active Session", "An active session is required to perform the correct imbalance procedure");
                return;
            }
            // If several columns are selected, only the first selected one is used.
            var firstTgDefn = tgVerifyVM.TGVerifyColumns.FirstOrDefault(tgrc => tgrc.IsSelected);
            var tgDefinitionVM = firstTgDefn?.TrackerGroupDefinition;
            if (tgDefinitionVM == null)
            {
                MainViewModel.ShowMessage("No Tracker Group",
                    "Please select a tracker group for the correct imbalance procedure");
                return;
            }

            // The tracker group is matched by id within the active acquisition of the session.
            var selectedTG = activeSession.ActiveAcquisition.TrackerGroupCollection.FirstOrDefault(tg =>
                tg.Id == tgDefinitionVM.TrackerGroupDefinition.TrackerGroupId);
            if (selectedTG == null)
            {
                MainViewModel.ShowMessage("No Tracker Group", "Please select a tracker group for the correct imbalance procedure");
                return;
            }
            // The location definition is the first one whose TrackerGroupIds contains the selected
            // group's id.
            var locDefinition = activeSession.LocDefinitions.FirstOrDefault(ldef =>
                ldef.TrackerGroupIds.Contains(tgDefinitionVM.TrackerGroupDefinition.TrackerGroupId));
            if (locDefinition == null)
            {
                MainViewModel.ShowMessage("Correct Imbalance Failed.",
                    "Could not retrieve location information of the tracker group");
                return;
            }
            
            // Both a result and its Shims are required, and only a prior verify imbalance run
            // produces them.
            if (tgDefinitionVM.WheelAlignmentResult == null ||
                tgDefinitionVM.WheelAlignmentResult.Shims == null)
            {
                MainViewModel.ShowMessage("Verify Imbalance", "Verify imbalance procedure must be run before correcting the imbalance");
                return;
            }

            tgVerifyVM.VerifyInProgress = true;
            WheelAlignmentDialogViewModel waDlgVM = new WheelAlignmentDialogViewModel(tgDefinitionVM, selectedTG, locDefinition);
            WheelAlignmentDialog wad = new WheelAlignmentDialog(waDlgVM);
            // Show is non-modal, so the awaited correction runs while the dialog stays open. The
            // dialog is closed afterwards whether or not the result was accepted.
            wad.Show();

            await waDlgVM.CorrectImbalance();
            wad.Close();

            if (waDlgVM.Accepted)
            {
                // On acceptance the temporary results replace the stored result; otherwise the
                // previous result is kept. The session is saved in both cases.
                tgDefinitionVM.WheelAlignmentResult = tgDefinitionVM.WheelAlignmentResultsTemp;

                MainViewModel.ShowMessage("Correction", "Correction completed.");
            }

            activeSession.Save();
            tgVerifyVM.VerifyInProgress = false;
        }
        private void CoordinatesGrid_OnCustomUnboundColumnData(object sender, DevExpress.Xpf.Grid.GridColumnDataEventArgs e)
        {
        }

        private void ResizeMaybe()
        {
            if (SystemParameters.PrimaryScreenHeight <= MinHeight || SystemParameters.PrimaryScreenHeight < 900)
            {
            }
        }

        private void SelectionCheckbox_OnChecked(object sender, RoutedEventArgs e)
        {
        }
        
        private void DebugBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void VerifyImbalance_Click(object sender, RoutedEventArgs e)
        {
            // Moving focus into the grid keeps keyboard input inside this view, so Return or Space
            // key releases reach simulateHardwareInterface.
            TrackerGrid.Focusable = true;
            TrackerGrid.Focus();
        }

        private void TrackerConfigurationView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler reacts only to becoming visible, and not while a navigation started
            // below is under way.
            if (!(sender is TrackerConfigurationView) || !(bool) e.NewValue || suppressOnNavigateWarnings)
                return;
            var vm = MainViewModel.Current?.TGVerifyContainerViewModel?.TGCoordinatesTab?.ContentVM;
            var alignmentConvention = MainViewModel.Current?.App?.TrackerGroupAlignmentConvention;
            // The prompt appears only under the Offsets convention and only if at least one
            // column's coordinates were not computed from offsets.
            if (vm == null || alignmentConvention != TrackerGroupAlignmentRadioButton.Offsets ||
                !vm.TGVerifyColumns.Any(col => !col.TrackerGroupDefinition.TrackerGroupDefinition.DefCoordComputedFromOffsets))
                return;
            MessageBoxResult res =
                Application.Current.Dispatcher.Invoke(() => DevExpress.Xpf.Core.DXMessageBox.Show(
                            "Current selected tracker group alignment convention is Offset. We detect that you may have manually entered definition coordinates for one or more Tracker Groups. In Offset mode, all manually entered coordinates must be cleared. If this is okay, click \"Yes\". If not, click \"No\" and switch back to Coordinates mode in Advanced Settings.",
                    "Part Definition - Offset Mode", MessageBoxButton.YesNo, MessageBoxImage.Warning));
            if (res == MessageBoxResult.Yes)
            {
                // Choosing Yes recomputes every column from offsets, not only the columns that
                // were edited.
                foreach (var tgDef in vm.TGVerifyColumns.Select(col => col.TrackerGroupDefinition))
                {
                    tgDef.ComputeDefCoordFromOffs();
                }
            }
            else
            {
                // The flag stops this handler from prompting again while the view changes below
                // toggle visibility. If returning to the previous view leaves this view still
                // visible, it switches to the Session view instead, then clears the flag.
                suppressOnNavigateWarnings = true;
                MainViewModel.Current.ChangeToPrevView();
                if (Visibility == Visibility.Visible)
                {
                    MainViewModel.Current.ChangeViewCommand.Execute("Session");
                }

                suppressOnNavigateWarnings = false;
            }
        }
    }
}
