using ALLDAQ_DLL.Cards;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Model for one ADQ-61 board: the byte last read from its DI port, and the byte of its DO port
    /// as read back or as edited for the next write.
    /// </summary>
    public class ADQ_61_Model : I2CDevice_Model
    {
        private byte valueDI;
        private byte valueDO;

        public ADQ_61_Model(ADQ_61 aDQ_61)
        {
            ADQ_61 = aDQ_61;
        }

        public ADQ_61 ADQ_61 { get; private set; }

        public byte ValueDI { get => valueDI; set { valueDI = value; OnPropertyChanged(); } }

        public byte ValueDO { get => valueDO; set { valueDO = value; OnPropertyChanged(); } }
    }
}
