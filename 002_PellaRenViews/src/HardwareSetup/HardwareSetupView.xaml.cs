using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.HardwareSetup
{
    /// <summary>
    /// Interaction logic for HardwareSetupView.xaml
    /// </summary>
    public partial class HardwareSetupView : UserControl
    {
        public HardwareSetupView()
        {
            this.InitializeComponent();

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(HardwareSetupView_IsVisibleChanged);
        }

        void HardwareSetupView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tests Visibility, not IsVisible, so a hidden parent still triggers this.
            if (this.Visibility == Visibility.Visible)
            {
                // Grows the window by one unit when the view is shown and takes the unit back when
                // it is hidden, so the height does not drift.
                Application.Current.MainWindow.Height = (Application.Current.MainWindow.Height + ((bool)e.NewValue ? 1 : -1));
            }
        }
    }
}
