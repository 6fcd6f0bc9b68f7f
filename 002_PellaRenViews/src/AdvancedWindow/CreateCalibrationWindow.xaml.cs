using System.ComponentModel;
using System.Windows;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Shows the capture of a new calibration on the pair's preview; Settings opens the
    /// calibration grid settings of the pair.
    /// </summary>
    public partial class CreateCalibrationWindow : Window
    {
        private readonly CreateCalibrationViewModel viewModel;

        public CreateCalibrationWindow(CreateCalibrationViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
        }

        private void SettingsButton_OnClick(object sender, RoutedEventArgs e)
        {
            new CalibrationSettingsWindow { Owner = this, DataContext = viewModel.Preview.CameraPair }.ShowDialog();
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void CreateCalibrationWindow_OnClosing(object sender, CancelEventArgs e)
        {
            viewModel.StopCapturing();
        }
    }
}
