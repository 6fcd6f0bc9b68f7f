/*
 * Hosts the advanced settings screen. It sizes itself to the primary display and sizes itself
 * again whenever display settings change. It widens or narrows its sidebar with an animation, and
 * shows fixed-step scroll buttons when vertical space is short. When it is opened from a main
 * window, closing it stops the preview captures and measurement and returns control to that
 * window. The close is then turned into a hide, so the window can be shown again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for AdvancedSettingsWindow.xaml
    /// </summary>
    public partial class AdvancedSettingsWindow
    {
        /// <summary>
        /// Window to return to on close. It stays null with the parameterless constructor, and then
        /// a close is not intercepted.
        /// </summary>
        private readonly MainWindow _mainWindow;

        public UserControl CurrentView { get; set; }

        public AdvancedSettingsWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Subscribes to display changes before the XAML loads, then sets the data context and
        /// owner. It sizes once straight away so the first display matches the current screen.
        /// </summary>
        public AdvancedSettingsWindow(MainWindow mainWindow, INotifyPropertyChanged viewModel)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += EvaluateResolution;
            // A close that is not cancelled below ends the subscription, so the static event does
            // not keep a closed window alive.
            Closed += (sender, e) => Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= EvaluateResolution;
            this.DataContext = viewModel;
            this._mainWindow = mainWindow;
            this.InitializeComponent();
            // The handler reads neither argument, so nulls are passed for this first call.
            EvaluateResolution(null, null);
        }

        // Misc Init Window Functions
        public void EvaluateResolution(object sender, EventArgs e)
        {
            // A primary screen at least 900 tall, and taller than MinHeight, gets a fixed 1440 by
            // 900 bordered window, as on a 1080-tall screen. A 768-tall screen takes the else
            // branch, where the window fills it borderless and maximized.
            if (SystemParameters.PrimaryScreenHeight > this.MinHeight &&
                SystemParameters.PrimaryScreenHeight >= 900)
            {
                this.Height = 900;
                this.Width = 1440;
                this.WindowStyle = WindowStyle.SingleBorderWindow;
                this.WindowState = WindowState.Normal;
            }
            else
            {
                this.Height = SystemParameters.PrimaryScreenHeight;
                this.Width = SystemParameters.PrimaryScreenWidth;

                this.WindowStyle = WindowStyle.None;
                this.WindowState = WindowState.Maximized;
            }
        }

        // Events
        private void AdvancedSettingsWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // Intercepts only while the main window is still open. If the main window is itself
            // closing, this close goes through.
            if (this._mainWindow != null && !this._mainWindow.IsClosing)
            {
                // Brings back the main window, cancels the sphere measurement and stops both
                // captures. It then switches back to the previous view and turns off the frozen
                // ROI before hiding.
                this._mainWindow.Show();

                MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.CancelSphereMeasurement(
                    true);
                MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.StopCapturing();
                MainViewModel.Current.AdvancedSettingsViewModel.WheelTGSetupContainerViewModel
                .StopCapturing();
                MainViewModel.Current.ChangeToPrevView();
                MainViewModel.Current.VerifyViewModel.TurnOffFreezeRoi();

                this.Hide();

                // Cancelling keeps this instance alive, so it can be shown again instead of
                // rebuilt.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Starts true, so the first click widens the menu column to 250.
        /// </summary>
        private bool SidebarCollapsed = true;

        private void ToggleExpand_Click(object sender, RoutedEventArgs e)
        {
            MenuColumn.Width = SidebarCollapsed ? new GridLength(250) : new GridLength(70);
            SidebarCollapsed = !SidebarCollapsed;
            // The storyboard is picked after the flag flips: widening plays TogglePanelStoryboard,
            // and narrowing plays the reverse one.
            Storyboard panelAnimation = SidebarCollapsed ?
                MainGrid.FindResource("TogglePanelStoryboardReverse") as Storyboard
                : MainGrid.FindResource("TogglePanelStoryboard") as Storyboard;
            panelAnimation.Begin();
        }

        // Scrolling
        private void BtnScrollUp_Click(object sender, RoutedEventArgs e)
        {
            // Each click moves the view up by 140 from the current offset.
            var scrolldiff = this.MainScroller.VerticalOffset - 140;
            this.MainScroller.ScrollToVerticalOffset(scrolldiff);
        }

        private void MainScroller_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // Both buttons show only while the viewport is under 630 tall. For example, 600 shows
            // them and 700 hides them.
            if (((ScrollViewer)sender).ViewportHeight < 630)
            {
                this.btnScrollUp.Visibility = Visibility.Visible;
                this.btnScrollDown.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnScrollUp.Visibility = Visibility.Collapsed;
                this.btnScrollDown.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnScrollDown_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the up button, moving 140 down per click.
            var scrolldiff = this.MainScroller.VerticalOffset + 140;
            this.MainScroller.ScrollToVerticalOffset(scrolldiff);
        }
    }
}
