/*
 * Code-behind for a tracker-group column whose only working handler is
 * DefinitionCoord_TextChanged. Editing the definition coordinate text marks that column's
 * coordinates as no longer computed from offsets.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.TargetConfig
{
    /// <summary>
    /// Interaction logic for TrackerConfigurationColumnView.xaml
    /// </summary>
    public partial class TrackerConfigurationColumnView
    {
        public TrackerConfigurationColumnView()
        {
            InitializeComponent();
        }

        private void CoordinatesGrid_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
        }

        private void GridViewBase_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
        }

        private void TrackerConfigurationColumnView_OnLoaded(object sender, RoutedEventArgs e)
        {
           
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DefinitionCoord_TextChanged(object sender, TextChangedEventArgs e)
        {
            var vm = this.DataContext as TGVerifyColumnViewModel;
            // The null-conditional chain makes this a no-op when the DataContext is not a
            // TGVerifyColumnViewModel or any link is null. The flag is written only when it is
            // currently true, so repeated keystrokes after the first edit change nothing.
            if (vm?.TrackerGroupDefinition?.TrackerGroupDefinition?.DefCoordComputedFromOffsets == true)
            {
                vm.TrackerGroupDefinition.TrackerGroupDefinition.DefCoordComputedFromOffsets = false;
            }
        }
    }
}
