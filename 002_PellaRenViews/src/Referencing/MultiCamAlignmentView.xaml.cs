using System.Windows.Controls;

namespace PellaRen.Views.Referencing
{
    /// <summary>
    /// Interaction logic for MultiCamAlignmentView.xaml
    /// </summary>
    public partial class MultiCamAlignmentView: UserControl
    {
        /// <summary>
        /// The view only loads its XAML content and has no logic of its own.
        /// </summary>
        public MultiCamAlignmentView()
        {
            InitializeComponent();
        }
    }
}
