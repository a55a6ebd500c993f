// Stand-in for the vendor library's PCA9698 port expander (see Simulation/I2CCards.cs): reaches a
// simulated chip through its card's I2C path. The callers name its ports in three ways (Port0,
// Zero, PortZero); these are one port.
using System.ComponentModel;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Circuits.Chips.PCA9698
{
    /// <summary>
    /// A PCA9698 expander with five 8-bit ports on a card.
    /// </summary>
    public class PCA9698
    {
        public enum Port
        {
            [Description("Port 0")] Port0 = 0, [Description("Port 0")] Zero = 0, [Description("Port 0")] PortZero = 0,
            [Description("Port 1")] Port1 = 1, [Description("Port 1")] One = 1, [Description("Port 1")] PortOne = 1,
            [Description("Port 2")] Port2 = 2, [Description("Port 2")] Two = 2, [Description("Port 2")] PortTwo = 2,
            [Description("Port 3")] Port3 = 3, [Description("Port 3")] Three = 3, [Description("Port 3")] PortThree = 3,
            [Description("Port 4")] Port4 = 4, [Description("Port 4")] Four = 4, [Description("Port 4")] PortFour = 4,
        }

        /// <summary>The direction and level of a port's pins.</summary>
        public enum OutConfig { Output, Input, OpenDrain, LowInput, HighInput, HighZ }

        /// <summary>The output stage of a port.</summary>
        public enum OutStructureConfig { None, PushPull, OpenDrain, FunctionOutput, HighZ }

        private readonly SimPca9698 _chip;
        private readonly I2CPath _path;

        public PCA9698(SimPca9698 chip, I2CPath path)
        {
            _chip = chip;
            _path = path;
        }

        public void SetOutStructureConfig(OutStructureConfig port0, OutStructureConfig port1, OutStructureConfig port2, OutStructureConfig port3, OutStructureConfig port4)
        {
            _path.Check();
            new[] { port0, port1, port2, port3, port4 }.CopyTo(_chip.OutStructureConfigs, 0);
        }

        public void SetOutConfig(OutConfig port0, OutConfig port1, OutConfig port2, OutConfig port3, OutConfig port4)
        {
            _path.Check();
            new[] { port0, port1, port2, port3, port4 }.CopyTo(_chip.OutConfigs, 0);
        }

        public void GetPort(Port port, out byte value)
        {
            _path.Check();
            value = _chip.Read((int)port);
        }

        public void SetPort(Port port, byte value)
        {
            _path.Check();
            _chip.Write((int)port, value);
        }
    }
}
