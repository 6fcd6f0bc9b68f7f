/*
 * Edits the calibration grid size of the CameraPair in the data context and persists it. The row
 * editor maps to NominalSize Height and the column editor to Width. Each change updates both the
 * settings copy and the calibration copy, recomputes the target count and saves. Closing the
 * window saves once more.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Editors;
using PellaRen.Common.Models;

namespace PellaRen.Views.AdvancedWindow
{
	/// <summary>
	/// Interaction logic for CalibrationSettingsWindow.xaml
	/// </summary>
	public partial class CalibrationSettingsWindow
	{
        // Constructor
		public CalibrationSettingsWindow()
		{
			this.InitializeComponent();
		}

        // Events
        private void NumRowsEditor_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Rows are the Height. Width is taken from the settings copy, so both sizes end up
            // equal.
            var data = ((CameraPair)this.DataContext);
            data.Calibration.Settings.NominalSize = new System.Drawing.Size(data.Calibration.Settings.NominalSize.Width, System.Convert.ToInt32(e.NewValue));
            data.Calibration.NominalSize = new System.Drawing.Size(data.Calibration.Settings.NominalSize.Width, System.Convert.ToInt32(e.NewValue));
            // Targets is the grid cell count, so 9 columns by 6 rows gives 54.
            data.Calibration.Settings.Targets = data.Calibration.NominalSize.Width * data.Calibration.NominalSize.Height;
            data.Save();
        }

        private void NumColumnsEditor_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var data = ((CameraPair)this.DataContext);
            // Same steps as the row editor, but the new value replaces Width and Height is kept.
            data.Calibration.Settings.NominalSize = new System.Drawing.Size(System.Convert.ToInt32(e.NewValue), data.Calibration.Settings.NominalSize.Height);
            data.Calibration.NominalSize = new System.Drawing.Size(System.Convert.ToInt32(e.NewValue), data.Calibration.Settings.NominalSize.Height);
            data.Calibration.Settings.Targets = data.Calibration.NominalSize.Width * data.Calibration.NominalSize.Height;
            data.Save();
        }

        /// <summary>
        /// Fills the editors from the settings copy whenever a new pair is assigned. This is
        /// skipped when the context is cleared to null.
        /// </summary>
        private void CalibrationSettingsWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext != null)
            {          
                this.NumRowsEditor.EditValue = ((CameraPair)this.DataContext).Calibration.Settings.NominalSize.Height;
                this.NumColumnsEditor.EditValue = ((CameraPair)this.DataContext).Calibration.Settings.NominalSize.Width;
            }
        }

        /// <summary>
        /// Casts without a null check, so a CameraPair context is expected at close.
        /// </summary>
        private void CalibrationSettingsWindow_OnClosing(object sender, CancelEventArgs e)
        {
            ((CameraPair)this.DataContext).Save();
        }
	}
}
