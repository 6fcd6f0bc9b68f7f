// Stand-in for DevExpress.Xpf.Core, a control library no registry serves: only the members the
// views use, each derived from the WPF control that does its work.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// An empty, plain WPF Window in this stub, without the theming the DevExpress window brings.
    /// </summary>
    public class DXWindow : Window
    {
    }

    public class DXTabItem : TabItem
    {
    }

    public class TabControlSelectionChangedEventArgs : System.EventArgs
    {
        public TabControlSelectionChangedEventArgs(int oldSelectedIndex, int newSelectedIndex)
        {
            OldSelectedIndex = oldSelectedIndex;
            NewSelectedIndex = newSelectedIndex;
        }

        public int OldSelectedIndex { get; }
        public int NewSelectedIndex { get; }
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    /// <summary>A TabControl whose SelectionChanged tells the old and new tab index.</summary>
    public class DXTabControl : TabControl
    {
        private int selectedIndex = -1;

        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            int old = selectedIndex;
            selectedIndex = SelectedIndex;
            if (old != selectedIndex)
                SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(old, selectedIndex));
        }
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // A plain WPF MessageBox here, unlike DevExpress, which shows its own themed dialog.
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }
}
