/*
 * Keeps the image-processing scale settings in step with the view model. Settings are saved when
 * the group box loses focus and loaded whenever its data context changes. Each handler acts only
 * when the sender is a GroupBox whose DataContext is an AppSettingsViewModel; otherwise it does
 * nothing.
 */
using PellaRen.Common.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for EnvironmentSettingsView.xaml
    /// </summary>
    public partial class EnvironmentSettings : UserControl
    {
        public EnvironmentSettings()
        {
            this.InitializeComponent();
        }

        private void ImageProcessing_LostFocus(object sender, RoutedEventArgs e)
        {
            var senderCtrl = sender as GroupBox;
            AppSettingsViewModel settingsViewModel;

            if (senderCtrl != null && ((settingsViewModel = senderCtrl.DataContext as AppSettingsViewModel) != null)) settingsViewModel.SaveScaleSettings();
        }

        private void ImageProcessing_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var senderCtrl = sender as GroupBox;
            AppSettingsViewModel settingsViewModel;

            // The control's DataContext already holds the new value when this event is raised, so
            // the newly assigned view model is the one that loads.
            if (senderCtrl != null && ((settingsViewModel = senderCtrl.DataContext as AppSettingsViewModel) != null)) settingsViewModel.LoadScaleSettings();
        }
    }
}
