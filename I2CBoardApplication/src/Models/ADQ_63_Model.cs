using ALLDAQ_DLL.Cards;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Model for one ADQ-63/153 board: the bus buffer and pull-up settings as read from the card or
    /// as chosen for the next write.
    /// </summary>
    public class ADQ_63_Model : I2CDevice_Model
    {
        private bool buffer;
        private ADQ_63_153.Pullup pullup;

        public ADQ_63_Model(ADQ_63_153 aDQ_63_153)
        {
            ADQ_63_153 = aDQ_63_153;
        }

        public ADQ_63_153 ADQ_63_153 { get; private set; }

        public bool Buffer { get => buffer; set { buffer = value; OnPropertyChanged(); } }

        public ADQ_63_153.Pullup Pullup { get => pullup; set { pullup = value; OnPropertyChanged(); } }
    }
}
