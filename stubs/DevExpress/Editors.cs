// Stand-in for DevExpress.Xpf.Editors: the editors the views use, on the WPF controls that do
// their work.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
    }

    public class ComboBoxEdit : ComboBox
    {
    }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>A number editor: EditValue is the whole number typed in its text.</summary>
    public class SpinEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(SpinEdit),
            new PropertyMetadata(null, (d, e) => ((SpinEdit)d).OnEditValueChanged(e)));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public event EditValueChangedEventHandler EditValueChanged;

        private void OnEditValueChanged(DependencyPropertyChangedEventArgs e)
        {
            Text = System.Convert.ToString(e.NewValue);
            EditValueChanged?.Invoke(this, new EditValueChangedEventArgs(e.OldValue, e.NewValue));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            // Only text that parses as an int sets EditValue, so it holds an int here.
            // DevExpress's SpinEdit holds a decimal and has spin buttons, which this TextBox
            // lacks.
            if (int.TryParse(Text, out int value) && !Equals(EditValue, value))
                EditValue = value;
        }
    }
}

namespace DevExpress.Xpf.Editors.Flyout
{
    public class FlyoutControl : Popup
    {
    }
}
