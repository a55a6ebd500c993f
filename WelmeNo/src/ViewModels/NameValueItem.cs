/*
 * A named string value with a fixed numeric id. Only Value can change after construction, and it
 * notifies bound views when it does.
 */
using GalaSoft.MvvmLight;

namespace WelmeNo.ViewModels
{
    public class NameValueItem : ObservableObject
    {
        private string _value;

        public NameValueItem(int itemId, string name, string value)
        {
            ItemId = itemId;
            Name = name;
            _value = value;
        }

        public NameValueItem(int itemId, string name)
        {
            ItemId = itemId;
            Name = name;
            // Without an explicit value, Value starts as an empty string rather than null.
            _value = string.Empty;
        }

        public string Name { get; private set; }

        public int ItemId { get; private set; }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    // The prior inequality check uses ordinal string comparison, so assigning an
                    // equal string raises no PropertyChanged. The constructors write the backing
                    // field directly and never notify.
                    Set(() => Value, ref _value, value);
                }
            }
        }
    }
}
