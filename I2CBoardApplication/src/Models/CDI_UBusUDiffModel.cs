/*
 * Holds the display state of one voltage readout slot. That state is the chip, its Dut and Num
 * indices, a label built from them, a button caption, and the bus and difference voltage texts,
 * each raising a change notification when assigned. EnterPath and LeavePath forward to the stored
 * I2C path and do nothing when it is null.
 */
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models {
    public class CDI_UBusUDiffModel : NotifyPropertyChanged {
        /// <summary>
        /// Plain fields, so changing Dut or Num later raises no notification and does not rebuild
        /// StrDut.
        /// </summary>
        public uint Dut;
        public uint Num;
        private string uBusValue;
        private string uDiffValue;
        private string strDut;
        private string strButtonContent;

        public INA226 UChip { get; private set; }
        private I2CPath i2cPath { get; set; }

        public string UBusValue {
            get { return uBusValue; }
            set {
                uBusValue = value;
                OnPropertyChanged(nameof(UBusValue));
            }
        }
        public string UDiffValue {
            get { return uDiffValue; }
            set {
                uDiffValue = value;
                OnPropertyChanged(nameof(UDiffValue));
            }
        }
        public string StrDut {
            get { return strDut; }
            private set {
                strDut = value;
                OnPropertyChanged(nameof(StrDut));
            }
        }
        public string StrButtonContent {
            get { return strButtonContent; }
            set {
                strButtonContent = value;
                OnPropertyChanged(nameof(StrButtonContent));
            }
        }

        /// <summary>
        /// initialization of the current chip, the relevant DuT and button
        /// </summary>
        public CDI_UBusUDiffModel(INA226 uChip, uint dut, uint num, I2CPath i2cPath) {
            UChip = uChip;
            this.i2cPath = i2cPath;

            Dut = dut;
            Num = num;
            // For dut 2 and num 1 this yields "DuT 2 / #1". The label stays fixed after
            // construction because its setter is private.
            StrDut = "DuT " + dut.ToString() + " / #" + num.ToString();
            StrButtonContent = "refresh";
        }

        /// <summary>
        /// enter the chip path from arbitration
        /// </summary>
        public void EnterPath() {
            // A null path makes this a no-op, so a model built without a path can still call both
            // methods without error.
            i2cPath?.Enter();
        }

        /// <summary>
        /// leave the chip path from arbitration
        /// </summary>
        public void LeavePath() {
            i2cPath?.Leave();
        }
    }
}
