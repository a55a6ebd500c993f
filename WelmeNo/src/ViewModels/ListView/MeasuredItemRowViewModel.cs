/*
 * Models one row of measured values: a fixed row id and value type, an editable item name and a
 * list of cells. UpdateValue writes a value and a status into one cell by its position.
 * ResetCellValueItems returns every cell to its empty black state.
 */
namespace WelmeNo.ViewModels.ListView
{
    using System.Collections.ObjectModel;
    using GalaSoft.MvvmLight;
    using Utility;

    public class MeasuredItemRowViewModel : ViewModelBase
    {
        string _itemName;

        public MeasuredItemRowViewModel(int rowId, string valueType, string itemName)
        {
            RowId = rowId;
            ValueType = valueType;
            _itemName = itemName;
        }

        public int RowId { get; }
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

        /// <summary>
        /// valueItemIndex is a zero-based position in CellValueItems. The collection starts empty,
        /// so cells must be added before this is called, and an index outside it makes the indexer
        /// throw.
        /// </summary>
        public void UpdateValue(int valueItemIndex, string value, ValueStatus valueStatus)
        {
            CellValueItems[valueItemIndex].CellValue = value;
            CellValueItems[valueItemIndex].ValueStatus = valueStatus;
            // The cell announces its new value and colour itself.
            RaisePropertyChanged(() => CellValueItems);
        }

        public ObservableCollection<CellViewModel> CellValueItems { get; } = new ObservableCollection<CellViewModel>();

        internal void ResetCellValueItems()
        {
            foreach (CellViewModel item in this.CellValueItems)
            {
                item.ResetCellValue();
            }

            this.RaisePropertyChanged(() => CellValueItems);
        }
    }
}
