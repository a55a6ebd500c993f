// Stand-in for an ADQ-CDI-BB card (part of the simulated bench, see I2CCards.cs): a base board for
// four devices under test (DUTs) with 16 relays, DI, DO and DIO ports and an audio selector. A
// loopback plug per DUT wires its DO port back to its DI port; DIO ports set as inputs read their
// pull-ups (0xFF). Each DUT is a fixed resistive load on a 5 V supply, switched by its power relay
// (PCA9698 port 1, bits 4..7). An INA226 measures its current over 4.99 Ω in the low range (port 1
// bit set) or 10 mΩ in the high range; above 8 mA the low range latches an overflow that forces the
// high range (port 2 reads the ranges, bit clear = high) until a bit set on port 0 clears it. Three
// INA226 per DUT read its rails (5 V, 3.3 V, 1.8 V while powered) and, on the 5 V rail, the drop
// over the 0.1 Ω supply line. A DUT dissipating P heats its thermocouple (MCP960X, fitted: no open
// or short circuit) to 25 °C + 16 K/W · P, and the board (LM75A, cold junctions) is at
// 25 °C + 0.8 K/W · ΣP.
using System.Linq;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated ADQ-CDI-BB card.
    /// </summary>
    public class SimCdiBbCard : SimI2CCard
    {
        public const double SupplyVoltage = 5.0;
        public const double LowRangeShunt = 4.99;
        public const double HighRangeShunt = 0.01;
        /// <summary>Current in A above which the low range overflows.</summary>
        public const double LowRangeLimit = 0.008;
        public const double SupplyLineResistance = 0.1;
        public const double Ambient = 25.0;
        public static readonly double[] LoadResistance = { 2500.0, 1000.0, 20.0, 4.0 };
        public static readonly double[] RailVoltage = { 5.0, 3.3, 1.8 };

        private readonly bool[] _overflow = new bool[4];

        public SimCdiBbCard(string serialNumber) : base("ADQ-CDI-BB", serialNumber)
        {
            PowerPorts = new PowerPca9698(this);
            Lm75a = new SimLm75a(() => BoardTemperature);
            for (int d = 0; d < 4; d++)
            {
                int dut = d;
                PowerMonitors[d] = new SimIna226(() => Current(dut) * (HighRange(dut) ? HighRangeShunt : LowRangeShunt),
                                                 () => Powered(dut) ? SupplyVoltage : 0.0);
                Thermocouples[d] = new SimMcp960x(() => Ambient + 16.0 * Power(dut), () => BoardTemperature);
                for (int n = 0; n < 3; n++)
                {
                    int rail = n;
                    RailMonitors[d, n] = new SimIna226(() => rail == 0 ? Current(dut) * SupplyLineResistance : 0.0,
                                                       () => Powered(dut) ? RailVoltage[rail] : 0.0);
                }
            }
        }

        public SimPca9698 PowerPorts { get; }
        public SimLm75a Lm75a { get; }
        public SimIna226[] PowerMonitors { get; } = new SimIna226[4];
        public SimIna226[,] RailMonitors { get; } = new SimIna226[4, 3];
        public SimMcp960x[] Thermocouples { get; } = new SimMcp960x[4];

        /// <summary>The closed relays, one bit per relay (four per DUT).</summary>
        public ushort Relays { get; set; }
        public byte[] DigitalOutputs { get; } = new byte[4];
        public byte[] DigitalInOuts { get; } = new byte[4];
        public PCA9698.OutConfig[] InOutConfigs { get; } = Enumerable.Repeat(PCA9698.OutConfig.Input, 4).ToArray();
        public PCA9698.OutStructureConfig[] InOutStructures { get; } = Enumerable.Repeat(PCA9698.OutStructureConfig.None, 4).ToArray();
        public bool AudioOn { get; set; }
        public uint AudioDut { get; set; }

        public byte DigitalInput(int dut) => DigitalOutputs[dut];

        public byte InOutLevel(int dut) => InOutConfigs[dut] == PCA9698.OutConfig.Input ? (byte)0xFF : DigitalInOuts[dut];

        public bool Powered(int dut) => (PowerPorts.Outputs[1] & (1 << (dut + 4))) != 0;

        /// <summary>The current a DUT draws, in A.</summary>
        public double Current(int dut) => Powered(dut) ? SupplyVoltage / LoadResistance[dut] : 0.0;

        public double Power(int dut) => Current(dut) * SupplyVoltage;

        public double BoardTemperature => Ambient + 0.8 * Enumerable.Range(0, 4).Sum(Power);

        /// <summary>
        /// Whether a DUT is measured in the high range: chosen on port 1, or forced by an overflow
        /// of the low range, which latches until port 0 clears it.
        /// </summary>
        public bool HighRange(int dut)
        {
            bool lowRange = (PowerPorts.Outputs[1] & (1 << dut)) != 0;
            if (lowRange && Current(dut) > LowRangeLimit && (PowerPorts.Outputs[0] & (1 << dut)) == 0) _overflow[dut] = true;
            return !lowRange || _overflow[dut];
        }

        private class PowerPca9698 : SimPca9698
        {
            private readonly SimCdiBbCard _card;

            public PowerPca9698(SimCdiBbCard card)
            {
                _card = card;
            }

            public override byte Read(int port) => port != 2 ? base.Read(port) :
                (byte)(0xF0 | Enumerable.Range(0, 4).Where(d => !_card.HighRange(d)).Sum(d => 1 << d));

            public override void Write(int port, byte value)
            {
                base.Write(port, value);
                for (int d = 0; d < 4 && port == 0; d++)
                {
                    if ((value & (1 << d)) != 0) _card._overflow[d] = false;
                }
            }
        }
    }
}
