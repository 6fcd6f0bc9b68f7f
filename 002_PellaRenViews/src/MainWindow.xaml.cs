/*
 * Shows in MainContent one of four user controls, built once and kept by name, picking it from
 * MainViewModel.CurrentView at construction and again on each change of that property. The name
 * "Advanced" instead hides this window and shows an AdvancedSettingsWindow, which is created on
 * first use and reused after that. IsClosing turns true as this window starts closing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using PellaRen.Common.ViewModels;
using PellaRen.Views.AdvancedWindow;
using PellaRen.Views.HardwareSetup;
using PellaRen.Views.Measurement;
using PellaRen.Views.Referencing;
using PellaRen.Views.TargetConfig;

namespace PellaRen.Views
{
    /// <summary>
    /// Shows the main view that MainViewModel names; "Advanced" hides this window and shows the
    /// advanced settings instead.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly MainViewModel viewModel;
        private readonly Dictionary<string, UserControl> views;
        private AdvancedSettingsWindow advancedSettingsWindow;

        public MainWindow(MainViewModel viewModel)
        {
            this.viewModel = viewModel;
            DataContext = viewModel;
            InitializeComponent();
            // The keys must match CurrentView's values: any name other than these four or
            // "Advanced" makes the lookup in ShowCurrentView throw KeyNotFoundException.
            views = new Dictionary<string, UserControl>
            {
                { "Session", new HardwareSetupView() },
                { "TargetConfig", new TrackerConfigurationView() },
                { "Referencing", new ReferencingSetupView() },
                { "Measurement", new DriveView() }
            };
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(MainViewModel.CurrentView))
                    ShowCurrentView();
            };
            // The handler only reacts to later changes, so the first view is shown here.
            ShowCurrentView();
        }

        /// <summary>True once the window is closing, so the advanced settings close for real.</summary>
        public bool IsClosing { get; private set; }

        private void ShowCurrentView()
        {
            if (viewModel.CurrentView == "Advanced")
            {
                advancedSettingsWindow = advancedSettingsWindow ?? new AdvancedSettingsWindow(this, viewModel.AdvancedSettingsViewModel);
                Hide();
                advancedSettingsWindow.Show();
                return;
            }
            MainContent.Content = views[viewModel.CurrentView];
        }

        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }
    }
}
