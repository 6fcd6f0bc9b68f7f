/*
 * Code-behind for a camera setup grid that builds the control from its markup and, after any cell
 * edit, asks the grid's view model to recompute the camera lens factor.
 */
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using System.Windows.Controls;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    public partial class CameraSetupView : UserControl
    {
        public CameraSetupView()
        {
            InitializeComponent();
        }
        private void CameraNameColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
        }

        private void CameraPairColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
        }

        private void CameraTableView_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Because of the type check, an edit does nothing while the grid's DataContext is
            // unset or holds another type.
            if (this.CameraGrid.DataContext is CameraSetupViewModel)
            {
                ((CameraSetupViewModel)this.CameraGrid.DataContext).UpdateCameraLensFactor();
            }
        }

        private void ComboBoxEditSettings_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
