using System.ComponentModel;
using System.Windows;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Views.TargetConfig
{
    /// <summary>
    /// Shows the correction of an imbalance and lets the operator accept or reject it; closing
    /// the dialog rejects it, and the caller closes it once the correction has ended.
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

        /// <summary>
        /// A close before the decision (the title bar's) is cancelled and rejects the correction
        /// once this handler is over, so the caller's Close is the one that closes the dialog.
        /// </summary>
        private void WheelAlignmentDialog_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = !viewModel.Decided;
            if (e.Cancel)
                Dispatcher.BeginInvoke(new System.Action(() => viewModel.RejectCommand.Execute(null)));
        }
    }
}
