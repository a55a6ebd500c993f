/*
 * Drives the supply of one DuT through a PCA9698 port expander and sets up an INA226 for its
 * measurements. With Dut 0 to 3, bit Dut of Port1 selects the current range (set for 8 mA, clear
 * for 16 A) and bit Dut + 4 closes the power relay. Port2 is read back for range status, and Port0
 * is pulsed to clear an overflow. Each hardware access is bracketed by EnterPath and LeavePath.
 * The BoolRange and PowerRelay setters write to the hardware on every assignment, even an
 * unchanged one, and the constructor ends by using them to select 16 A with the relay open.
 */
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models {
    public class DutPowerModel : NotifyPropertyChanged {
        /* ===================================================================================================
        public enumerator for the current range      
        =================================================================================================== */
        public enum CurrentRange : uint {
            _8mA = 0,
            _16A = 1
        }
        /* ===================================================================================================
        public fields that cannot be adjusted by the user      
        =================================================================================================== */
        public uint Dut;
        /* ===================================================================================================
        public properties that can be adjusted by the user      
        -UI from the View reflects any changes      
        =================================================================================================== */
        private bool boolRange;                  //the current range as BOOL property adjustable by the UI
        /// <summary>
        /// The range field is written directly because Range's private setter raises no
        /// notification, so the Range change is announced here instead.
        /// </summary>
        public bool BoolRange {                  //conversion between boolean property and enumerator property
            get { return boolRange; }
            set {
                boolRange = value;
                // true maps to _16A and false to _8mA.
                range = value ? CurrentRange._16A : CurrentRange._8mA;
                setRange(range);                //set the current range; the hardware must be set
                OnPropertyChanged(nameof(BoolRange));
                OnPropertyChanged(nameof(Range));
            }
        }

        /// <summary>
        /// Changed only through BoolRange, so the two agree after every assignment to BoolRange.
        /// </summary>
        private CurrentRange range;
        public CurrentRange Range {
            get { return range; }
            private set {
                range = value;
            }
        }

        private bool powerRelay;                  //true, if power relay (supply current to DuT) is closed
        public bool PowerRelay {
            get { return powerRelay; }
            set {
                powerRelay = value;
                setPowerRelay(powerRelay);      //set the power relay; the hardware must be set
                OnPropertyChanged(nameof(PowerRelay));
            }
        }
        /* ===================================================================================================
        public properties for the UI only such that the UI reflects any changes      
        =================================================================================================== */
        private string strDut;
        public string StrDut {
            get { return strDut; }
            private set {
                strDut = value;
                OnPropertyChanged(nameof(StrDut));
            }
        }

        private string currentValue;
        public string CurrentValue {
            get { return currentValue; }
            set {
                currentValue = value;
                OnPropertyChanged(nameof(CurrentValue));
            }
        }

        private string voltageValue;
        public string VoltageValue {
            get { return voltageValue; }
            set {
                voltageValue = value;
                OnPropertyChanged(nameof(VoltageValue));
            }
        }

        /// <summary>
        /// Only a switch to the 8 mA range reads this flag; in that case setRange pulses Port0 and
        /// then resets the flag to false.
        /// </summary>
        private bool overflow;
        public bool Overflow {
            get { return overflow; }
            set {
                overflow = value;
                OnPropertyChanged(nameof(Overflow));
            }
        }

        private string strButtonContent;
        public string StrButtonContent {
            get { return strButtonContent; }
            set {
                strButtonContent = value;
                OnPropertyChanged(nameof(StrButtonContent));
            }
        }
        /* ===================================================================================================
        constructor      
        =================================================================================================== */
        public DutPowerModel(INA226 iNA226, PCA9698 pCA9698_PowerINA, uint dut, I2CPath i2cPath = null) {
            /*  initialize the associated ICs  */
            INA226 = iNA226;
            PCA9698_PowerINA = pCA9698_PowerINA;
            this.i2cPath = i2cPath;
            /*  set some standard stuff to the model and the chips  */
            Dut = dut;
            StrDut = "DuT " + dut.ToString();
            StrButtonContent = "run";
            Overflow = false;
            /*  set pca for power calculation and power relays control  */
            EnterPath();
            // Must run before BoolRange and PowerRelay are assigned below, since those setters
            // already read and write the expander's ports.
            pCA9698_PowerINA.SetOutStructureConfig(
                PCA9698.OutStructureConfig.FunctionOutput,
                PCA9698.OutStructureConfig.FunctionOutput,
                PCA9698.OutStructureConfig.FunctionOutput,
                PCA9698.OutStructureConfig.HighZ,
                PCA9698.OutStructureConfig.HighZ
            );
            pCA9698_PowerINA.SetOutConfig(
                PCA9698.OutConfig.LowInput,
                PCA9698.OutConfig.LowInput,
                PCA9698.OutConfig.HighInput,
                PCA9698.OutConfig.HighZ,
                PCA9698.OutConfig.HighZ
            );
            LeavePath();
            /*  set the INA226 configuration  */
            EnterPath();
            // Each averaged result combines 128 samples at 8.244 ms per conversion. If both bus
            // and shunt are converted, one result takes about 128 × 2 × 8.244 ms ≈ 2.1 s.
            INA226.SetConfig(INA226.AveragingMode.Average128, INA226.ConversionTime._8244us, INA226.ConversionTime._8244us);
            INA226.SetConfig(INA226.AlertFunction.FlagOverPowerLimit, 0);
            LeavePath();
            /*  set the initial range and relay state  */
            BoolRange = true;
            // Also goes through its setter, clearing bit Dut + 4 of Port1 and leaving the relay
            // open.
            PowerRelay = false;
        }

        /// <summary>
        /// Uses the dut argument rather than the Dut field, so any position can be queried, and a
        /// clear bit in Port2 means the high range. For dut 2 and Port2 = 0x04 the bit is set and
        /// the result is false.
        /// </summary>
        public bool HighRangeSet(uint dut) {
            EnterPath();
            byte port;
            PCA9698_PowerINA.GetPort(PCA9698.Port.Port2, out port);
            LeavePath();
            return (port & (1 << (int)dut)) == 0;
        }
        /* ===================================================================================================
        setters & getters      
        =================================================================================================== */
        public void setRange(DutPowerModel.CurrentRange range) {
            EnterPath();
            byte value1;
            byte value2;
            PCA9698_PowerINA.GetPort(PCA9698.Port.Port1, out value1);
            PCA9698_PowerINA.GetPort(PCA9698.Port.Port2, out value2);
            // The Port1 byte to write takes its low nibble (range bits) from Port2 and its high
            // nibble (relay bits) from Port1. For Port1 = 0xA5 and Port2 = 0x3C this gives 0xAC.
            value1 = (byte)((value2 & 0x0F) | (value1 & 0xF0));
            switch (range) {
                case CurrentRange._8mA: {
                        // When switching to 8 mA after an overflow, bit Dut of Port0 is set and
                        // then cleared, using one read of Port0, before the flag is reset.
                        if (Overflow) {
                            byte buffer;
                            PCA9698_PowerINA.GetPort(PCA9698.Port.Port0, out buffer);
                            buffer = (byte)(buffer | (1 << (int)Dut));
                            PCA9698_PowerINA.SetPort(PCA9698.Port.Port0, buffer);
                            buffer = (byte)(buffer & (~(1 << (int)Dut)));
                            PCA9698_PowerINA.SetPort(PCA9698.Port.Port0, buffer);
                            Overflow = false;
                        }
                        // Setting bit Dut selects 8 mA; with Dut 1 and 0xAC the written byte is
                        // 0xAE.
                        value1 = (byte)(value1 | (1 << (int)Dut));
                        PCA9698_PowerINA.SetPort(PCA9698.Port.Port1, value1);
                        break;
                    }
                case CurrentRange._16A: {
                        // Clearing bit Dut selects 16 A; with Dut 2 and 0xAC the written byte is
                        // 0xA8.
                        value1 = (byte)(value1 & (~(1 << (int)Dut)));
                        PCA9698_PowerINA.SetPort(PCA9698.Port.Port1, value1);
                        break;
                    }
                // Any other value writes nothing, but the path is still entered and left.
                default:
                    break;
            }
            LeavePath();
        }

        /// <summary>
        /// Unlike setRange, the byte comes straight from Port1 without merging Port2. For Dut 1 the
        /// relay bit is bit 5 (0x20), so 0x05 becomes 0x25 when switched on and back to 0x05 when
        /// off.
        /// </summary>
        private void setPowerRelay(bool on) {
            EnterPath();
            byte value1;
            PCA9698_PowerINA.GetPort(PCA9698.Port.Port1, out value1);
            value1 = on ? (byte)(value1 | (1 << ((int)Dut + 4))) : (byte)(value1 & (~(1 << ((int)Dut + 4))));
            PCA9698_PowerINA.SetPort(PCA9698.Port.Port1, value1);
            LeavePath();
        }
        /* ===================================================================================================
        chips   
        =================================================================================================== */
        public INA226 INA226 { get; private set; }
        public PCA9698 PCA9698_PowerINA { get; private set; }
        /* ===================================================================================================
        path
        =================================================================================================== */
        private I2CPath i2cPath { get; set; }

        /// <summary>
        /// i2cPath defaults to null in the constructor; in that case both methods do nothing and
        /// the chips are accessed without entering a path.
        /// </summary>
        public void EnterPath() {
            if (i2cPath != null) i2cPath.Enter();
        }
        public void LeavePath() {
            if (i2cPath != null) i2cPath.Leave();
        }
    }
}
