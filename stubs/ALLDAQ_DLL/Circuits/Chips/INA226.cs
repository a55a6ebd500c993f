// Stand-in for the vendor library's INA226 power monitor (see Simulation/I2CCards.cs): reaches a
// simulated chip through its card's I2C path.
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Circuits.Chips.INA226
{
    /// <summary>
    /// An INA226 current and bus voltage monitor on a card.
    /// </summary>
    public class INA226
    {
        public enum AveragingMode { Average1, Average4, Average16, Average64, Average128, Average256, Average512, Average1024 }

        public enum ConversionTime { _140us, _204us, _332us, _588us, _1100us, _2116us, _4156us, _8244us }

        public enum AlertFunction { FlagShuntOverVoltage, FlagShuntUnderVoltage, FlagBusOverVoltage, FlagBusUnderVoltage, FlagOverPowerLimit, FlagConversionReady }

        private readonly SimIna226 _chip;
        private readonly I2CPath _path;

        public INA226(SimIna226 chip, I2CPath path)
        {
            _chip = chip;
            _path = path;
        }

        public void SetConfig(AveragingMode averagingMode, ConversionTime shuntConversionTime, ConversionTime busConversionTime)
        {
            _path.Check();
            _chip.AveragingMode = averagingMode;
            _chip.ShuntConversionTime = shuntConversionTime;
            _chip.BusConversionTime = busConversionTime;
        }

        public void SetConfig(AlertFunction alertFunction, int alertLimit)
        {
            _path.Check();
            _chip.AlertFunction = alertFunction;
            _chip.AlertLimit = alertLimit;
        }

        /// <summary>Reads the shunt voltage, 2.5 µV per count.</summary>
        public void GetShuntVoltageRegister(ref short value)
        {
            _path.Check();
            value = _chip.ShuntVoltageRegister;
        }

        /// <summary>Reads the bus voltage, 1.25 mV per count.</summary>
        public void GetBusVoltageRegister(out short value)
        {
            _path.Check();
            value = _chip.BusVoltageRegister;
        }
    }
}
