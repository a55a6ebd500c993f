// Stand-in for the vendor library's MCP960X thermocouple converter (see Simulation/I2CCards.cs):
// reaches a simulated chip through its card's I2C path. Temperatures are 0.0625 °C per count,
// except GetTemperature's, in whole °C.
using System;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Circuits.Chips.MCP960X
{
    /// <summary>
    /// An MCP960X thermocouple converter with four alerts on a card.
    /// </summary>
    public class MCP960X
    {
        public enum Alerts { Alert1, Alert2, Alert3, Alert4 }

        public enum TemperatureDirection { Rising, Falling }

        /// <summary>The hot (thermocouple) junction and the cold junction (ambient).</summary>
        public enum TemperatureType { THOT, TCOLD, Ambient = TCOLD, ThermoCouleJunction = THOT }

        public enum ThermoCoupleType { K, J, T, N, S, E, B, R }

        public enum FilterCoefficient { Off, N1, N2, N3, N4, N5, N6, N7 }

        public enum ADCMeasurementResolution { Bit18, Bit16, Bit14, Bit12 }

        private const double Resolution = 0.0625;
        private readonly SimMcp960x _chip;
        private readonly I2CPath _path;

        public MCP960X(SimMcp960x chip, I2CPath path)
        {
            _chip = chip;
            _path = path;
        }

        /// <summary>
        /// Sets an alert: its limit in counts of 0.0625 °C, its hysteresis in counts of 1 °C.
        /// </summary>
        public void SetAlertConfig(Alerts alert, short limit, short hysteresis, TemperatureDirection direction, bool enabled, bool outputMode)
        {
            _path.Check();
            SimMcp960xAlert a = _chip.Alerts[(int)alert];
            a.Limit = limit;
            a.Hysteresis = hysteresis;
            a.Direction = direction;
            a.Enabled = enabled;
            a.OutputMode = outputMode;
        }

        public void GetAlertConfig(Alerts alert, out short limit, out short hysteresis, out TemperatureDirection direction, out bool enabled, out bool outputMode)
        {
            _path.Check();
            SimMcp960xAlert a = _chip.Alerts[(int)alert];
            limit = a.Limit;
            hysteresis = a.Hysteresis;
            direction = a.Direction;
            enabled = a.Enabled;
            outputMode = a.OutputMode;
        }

        /// <summary>Converts a temperature to counts of the given step, e.g. 0.0625 °C.</summary>
        public void ConvertAnalogToDigital(double value, double step, out short digital)
        {
            digital = checked((short)Math.Round(value / step));
        }

        public void ConvertDigitalToAnalog(short digital, out double value, TemperatureType temperatureType)
        {
            value = digital * Resolution;
        }

        public void GetConfig(out ThermoCoupleType thermoCoupleType, out FilterCoefficient filterCoefficient, out ADCMeasurementResolution resolution)
        {
            _path.Check();
            thermoCoupleType = _chip.ThermoCoupleType;
            filterCoefficient = _chip.FilterCoefficient;
            resolution = _chip.Resolution;
        }

        public void SetConfig(ThermoCoupleType thermoCoupleType, FilterCoefficient filterCoefficient, ADCMeasurementResolution resolution)
        {
            _path.Check();
            _chip.ThermoCoupleType = thermoCoupleType;
            _chip.FilterCoefficient = filterCoefficient;
            _chip.Resolution = resolution;
        }

        /// <summary>Reads a junction temperature in whole °C.</summary>
        public void GetTemperature(out short temperature, TemperatureType temperatureType)
        {
            _path.Check();
            short register = temperatureType == TemperatureType.THOT ? _chip.HotJunctionRegister : _chip.ColdJunctionRegister;
            temperature = (short)Math.Round(register * Resolution);
        }
    }
}
