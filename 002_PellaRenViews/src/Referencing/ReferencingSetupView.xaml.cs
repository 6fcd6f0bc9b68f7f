/*
 * Code-behind for the referencing setup view, which only builds the components declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace PellaRen.Views.Referencing
{
    /// <summary>
    /// Interaction logic for ReferencingSetupView.xaml
    /// </summary>
    public partial class ReferencingSetupView : UserControl
    {
        public ReferencingSetupView()
        {
            this.InitializeComponent();
        }
    }
}
