using System.ComponentModel;
using System.Windows;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Views.TargetConfig
{
    /// <summary>
    /// Shows the correction of an imbalance and lets the operator accept or reject it; closing
    /// the dialog rejects it.
    /// </summary>
    public partial class WheelAlignmentDialog : Window
    {
        private readonly WheelAlignmentDialogViewModel viewModel;

        public WheelAlignmentDialog(WheelAlignmentDialogViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
        }

        private void WheelAlignmentDialog_OnClosing(object sender, CancelEventArgs e)
        {
            viewModel.RejectCommand.Execute(null);
        }
    }
}
