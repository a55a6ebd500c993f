// Stand-in for the vendor library's LM75A temperature sensor (see Simulation/I2CCards.cs): reaches
// a simulated chip through its card's I2C path.
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Circuits.Chips.LM75A
{
    /// <summary>
    /// An LM75A temperature sensor with over-temperature shutdown output on a card.
    /// </summary>
    public class LM75A
    {
        public enum PolarityOvertemperatureShutdown { ActiveLow, ActiveHigh }

        private readonly SimLm75a _chip;
        private readonly I2CPath _path;

        public LM75A(SimLm75a chip, I2CPath path)
        {
            _chip = chip;
            _path = path;
        }

        /// <summary>Reads the temperature in °C.</summary>
        public void GetTemperature(out double temperature)
        {
            _path.Check();
            temperature = _chip.Temperature;
        }
    }
}
