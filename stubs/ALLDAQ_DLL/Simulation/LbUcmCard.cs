// Stand-in for an ADQ-UCM-X card and for an ADQ-LB-UCM load board (part of the simulated bench,
// see I2CCards.cs). The load board is driven by two ADQ-UCM-X cards (their EEPROMs carry its
// signatures) and switches a reference and a load relay on each of the eight channels of its four
// modules, and 16 custom relays on its EXT1 extension in slot 4. Each channel carries a load
// resistor with an ID that the board measures against its reference voltage URef: with the true
// reference (2.5 V) it reads the resistor's value, with another URef the value scaled by
// URef / 2.5 V. Channel c of module m holds (1, 2.2, 4.7, 10, 22, 47, 100, 220)[c] · 10^m Ω rated
// (0.25, 0.5, 1, 2)[m] W. A reset opens every relay.
// An ADQ-UCM-X card has a PCA9698 with five ports; a port set as input reads its pull-ups (0xFF),
// an output port its output register. At power-on and after a reset the outputs are 0 and push-pull,
// and all ports are outputs, except ports 0 and 4 of an ADQ-UCM-5, which are inputs.
using System;
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated ADQ-UCM-X card of a version.
    /// </summary>
    public class SimUcmXCard : SimI2CCard
    {
        public SimUcmXCard(string serialNumber, ADQ_UCM_X.AdqUCMXBoardVersion version)
            : base(version == ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCMX ? "ADQ-UCM-X" : "ADQ-UCM-5", serialNumber)
        {
            Version = version;
            Reset();
        }

        public ADQ_UCM_X.AdqUCMXBoardVersion Version { get; }

        public SimPca9698 Expander { get; } = new SimPca9698();

        public byte Level(int port) => Expander.OutConfigs[port] == PCA9698.OutConfig.Input ? (byte)0xFF : Expander.Read(port);

        public void Reset()
        {
            for (int port = 0; port < 5; port++)
            {
                Expander.Write(port, 0);
                Expander.OutStructureConfigs[port] = PCA9698.OutStructureConfig.PushPull;
                bool input = Version == ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCM5 && (port == 0 || port == 4);
                Expander.OutConfigs[port] = input ? PCA9698.OutConfig.Input : PCA9698.OutConfig.Output;
            }
        }

        public static int CheckPort(PCA9698.Port port)
        {
            if ((int)port < 0 || (int)port > 4) throw new ArgumentOutOfRangeException(nameof(port), port, "The PCA9698 has ports 0 to 4.");
            return (int)port;
        }
    }

    /// <summary>
    /// A simulated ADQ-LB-UCM load board.
    /// </summary>
    public class SimLbUcmCard : SimI2CCard
    {
        public const int NumberOfModules = 4;
        public const uint ExtensionSlot = 4;
        public const double TrueReference = 2.5;
        private static readonly double[] Resistors = { 1.0, 2.2, 4.7, 10.0, 22.0, 47.0, 100.0, 220.0 };
        private static readonly double[] Powers = { 0.25, 0.5, 1.0, 2.0 };

        public SimLbUcmCard(string serialNumberA, string serialNumberB) : base("ADQ-LB-UCM", serialNumberA)
        {
            CardA = new SimUcmXCard(serialNumberA, ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCMX);
            CardB = new SimUcmXCard(serialNumberB, ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCM5);
        }

        public SimUcmXCard CardA { get; }
        public SimUcmXCard CardB { get; }
        public double URef { get; set; } = TrueReference;
        public ADQ_LB_UCM.ChannelLB[] RefRelays { get; } = new ADQ_LB_UCM.ChannelLB[NumberOfModules];
        public ADQ_LB_UCM.ChannelLB[] LoadRelays { get; } = new ADQ_LB_UCM.ChannelLB[NumberOfModules];
        public ADQ_LB_UCM.ChannelCustom CustomRelays { get; set; }

        /// <summary>The resistor values a module's IDs read, in Ω.</summary>
        public double[] MeasuredResistors(int module) =>
            Resistors.Select(r => r * System.Math.Pow(10, module) * URef / TrueReference).ToArray();

        /// <summary>The power ratings a module's IDs read, in W.</summary>
        public double[] MeasuredPowers(int module) => Enumerable.Repeat(Powers[module], Resistors.Length).ToArray();

        public void Reset()
        {
            for (int m = 0; m < NumberOfModules; m++)
            {
                RefRelays[m] = 0;
                LoadRelays[m] = 0;
            }
            CustomRelays = 0;
        }
    }
}
