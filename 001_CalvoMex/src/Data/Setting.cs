/*
 * Bindable named string value; Name is fixed at construction, and Value changes go through
 * SetValue.
 */
using CalvoMex.MVVM;

namespace CalvoMex.Data
{
    public class Setting : BindableBase
    {
        private string _value;

        public string Name { get; }

        public string Value
        {
            get { return _value; }
            set { SetValue(ref _value, value); }
        }

        public Setting(string name)
        {
            Name = name;
        }

        public Setting(string name, string val)
        {
            Name = name;
            // Sets the field directly, not through SetValue.
            _value = val;
        }
    }
}
