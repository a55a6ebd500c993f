/*
 * Holds one measured item for display. Its identity (ValueType, ItemId) is fixed at construction,
 * while its value and status change together through UpdateValue and are reset to an empty value
 * with Normal status by ClearValue. Each setter raises PropertyChanged only when the value
 * actually changes.
 */
using GalaSoft.MvvmLight;

namespace WelmeNo.ViewModels
{
    public class SingleMeasuredItemViewModel : ViewModelBase
    {
        private string _itemName;
        private string _itemValue;
        private Utility.ValueStatus _valueStatus;

        public SingleMeasuredItemViewModel(string valueType, int itemId, string itemName)
        {
            ValueType = valueType;
            ItemId = itemId;
            ItemName = itemName;
            ItemValue = string.Empty;
            // This is the same state that ClearValue restores.
            ValueStatus = Utility.ValueStatus.Normal;
        }

        public void UpdateValue(string value, Utility.ValueStatus valueStatus)
        {
            ItemValue = value;
            ValueStatus = valueStatus;
        }

        public void ClearValue()
        {
            ItemValue = string.Empty;
            ValueStatus = Utility.ValueStatus.Normal;
        }

        public int ItemId { get; }
        public string ValueType { get; }
        public string ItemName
        {
            get { return _itemName; }
            set
            {
                if (_itemName != value)
                {
                    _itemName = value;
                    RaisePropertyChanged(() => ItemName);
                }
            }
        }

        public string ItemValue
        {
            get { return _itemValue; }
            set
            {
                if (_itemValue != value)
                {
                    _itemValue = value;
                    RaisePropertyChanged(() => ItemValue);
                }
            }
        }

        public Utility.ValueStatus ValueStatus
        {
            get { return _valueStatus; }
            // The setter is private, so the status changes only through UpdateValue or ClearValue
            // and stays paired with ItemValue.
            private set
            {
                if (_valueStatus != value)
                {
                    _valueStatus = value;
                    RaisePropertyChanged(() => ValueStatus);
                }
            }
        }
    }
}
