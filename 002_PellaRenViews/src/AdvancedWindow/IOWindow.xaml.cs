namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for IOWindow.xaml
    /// </summary>
    public partial class IOWindow
    {
        /// <summary>
        /// No code-behind logic; all behaviour comes from the markup.
        /// </summary>
        public IOWindow()
        {
            InitializeComponent();
        }
    }
}
