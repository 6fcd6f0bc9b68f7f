/*
 * Sets the SupressTGChangeDialog flag on the CameraReferenceColumnViewModel held in MainGrid's
 * DataContext as the tracker group picker gains or loses the mouse pointer or keyboard focus.
 */
using PellaRen.Common.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;

namespace PellaRen.Views.Referencing
{
    /// <summary>
    /// Interaction logic for ReferencingContentView.xaml
    /// </summary>
    public partial class ReferencingContentView : UserControl
    {
        public ReferencingContentView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Pointer entering sets the flag false and leaving sets it true; with the "as" cast, any
        /// other DataContext type causes a NullReferenceException.
        /// </summary>
        private void TrackerGroupPicker_MouseEnter(object sender, MouseEventArgs e)
        {
            (this.MainGrid.DataContext as CameraReferenceColumnViewModel).SupressTGChangeDialog = false;
        }

        private void TrackerGroupPicker_MouseLeave(object sender, MouseEventArgs e)
        {
            (this.MainGrid.DataContext as CameraReferenceColumnViewModel).SupressTGChangeDialog = true;
        }

        /// <summary>
        /// Keyboard focus works the opposite way to the mouse: gaining focus sets true and losing
        /// it sets false, so the latest event wins.
        /// </summary>
        private void TrackerGroupPicker_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (this.MainGrid.DataContext as CameraReferenceColumnViewModel).SupressTGChangeDialog = true;
        }

        private void TrackerGroupPicker_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (this.MainGrid.DataContext as CameraReferenceColumnViewModel).SupressTGChangeDialog = false;
        }
    }
}
