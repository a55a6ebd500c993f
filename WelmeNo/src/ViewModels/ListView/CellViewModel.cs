/*
 * Holds one table cell's text and its status, and turns the status into a colour name for the
 * view. The ValueStatus setter is the only place that maps a status to a colour. ResetCellValue
 * restores the empty, Normal, black state that the constructor also starts from.
 */
namespace WelmeNo.ViewModels.ListView
{
    using GalaSoft.MvvmLight;
    using Utility;

    public class CellViewModel : ViewModelBase
    {
        ValueStatus _valueStatus;
        string _cellValue = string.Empty;
        string _foregroundColor;
        
        public CellViewModel()
        {
            this.ResetCellValue();
        }

        public string CellValue
        {
            get { return _cellValue; }
            set { Set(() => CellValue, ref _cellValue, value); }
        }

        public string ForegroundColor
        {
            get { return _foregroundColor; }
            private set { Set(() => ForegroundColor, ref _foregroundColor, value); }
        }

        public ValueStatus ValueStatus
        {
            get
            {
                return _valueStatus;
            }

            // ForegroundColor announces its change, so bound cells show the new colour.
            set
            {
                _valueStatus = value;
                // Each status picks a fixed colour name; for example, Critical gives "Coral". Any
                // value outside the four named cases falls back to "Black".
                switch (_valueStatus)
                {
                    case ValueStatus.Normal:
                        this.ForegroundColor = "Black";
                        break;
                    case ValueStatus.InRange:
                        this.ForegroundColor = "Green";
                        break;
                    case ValueStatus.Critical:
                        this.ForegroundColor = "Coral";
                        break;
                    case ValueStatus.OutOfRange:
                        this.ForegroundColor = "Red";
                        break;
                    default:
                        this.ForegroundColor = "Black";
                        break;
                }
            }
        }

        internal void ResetCellValue()
        {
            this.CellValue = string.Empty;
            // The field is written directly, which skips the switch, so the colour is set on the
            // next line to match Normal.
            this._valueStatus = ValueStatus.Normal;
            this.ForegroundColor = "Black";
        }
    }
}
