// Stand-in for an ADQ-SCU-BB and an ADQ-SCU-BB-LC card (part of the simulated bench, see
// I2CCards.cs). The ADQ-SCU-BB keeps the settings of its 8 analog outputs (enable, gain, mute,
// single-ended or differential, routed to the analog input), of its 32 analog inputs (coupling,
// gain, attenuation, gain step, filter) and which of the 8 accessory supplies are in operation;
// each supply in operation warms the board (LM75A) by 2 K over 25 °C. The ADQ-SCU-BB-LC's LM75A
// reads the ambient 25 °C.
using System.Linq;
using ALLDAQ_DLL.Cards;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated ADQ-SCU-BB card; everything starts off, single-ended, DC coupled, at the low
    /// gain and attenuation, 0 dB and the first filter.
    /// </summary>
    public class SimScuBbCard : SimI2CCard
    {
        public const double Ambient = 25.0;
        /// <summary>Warming per accessory supply in operation, in K.</summary>
        public const double SupplyWarming = 2.0;

        public SimScuBbCard(string serialNumber) : base("ADQ-SCU-BB", serialNumber)
        {
            Lm75a = new SimLm75a(() => Ambient + SupplyWarming * Enumerable.Range(0, 8).Count(r => ((int)AccessoryRelays & (1 << r)) != 0));
        }

        public SimLm75a Lm75a { get; }
        public ADQ_SCU_BB.Enable[] AOEnables { get; } = new ADQ_SCU_BB.Enable[8];
        public ADQ_SCU_BB.AOGain[] AOGains { get; } = new ADQ_SCU_BB.AOGain[8];
        public ADQ_SCU_BB.Mute[] AOMutes { get; } = new ADQ_SCU_BB.Mute[8];
        public ADQ_SCU_BB.SeDiff[] AOSeDiffs { get; } = new ADQ_SCU_BB.SeDiff[8];
        public RelayValue[] AOToAI { get; } = Enumerable.Repeat(RelayValue.OFF, 8).ToArray();
        public ADQ_SCU_BB.RelayAPS AccessoryRelays { get; set; }
        public ADQ_SCU_BB.Coupling[] Couplings { get; } = new ADQ_SCU_BB.Coupling[32];
        public ADQ_SCU_BB.AIGain[] AIGains { get; } = new ADQ_SCU_BB.AIGain[32];
        public ADQ_SCU_BB.Attenuation[] Attenuations { get; } = new ADQ_SCU_BB.Attenuation[32];
        public ADQ_SCU_BB.Gain[] Gains { get; } = new ADQ_SCU_BB.Gain[32];
        public ADQ_SCU_BB.Filter[] Filters { get; } = new ADQ_SCU_BB.Filter[32];
    }

    /// <summary>
    /// A simulated ADQ-SCU-BB-LC card.
    /// </summary>
    public class SimScuBbLcCard : SimI2CCard
    {
        public SimScuBbLcCard(string serialNumber) : base("ADQ-SCU-BB-LC", serialNumber)
        {
            Lm75a = new SimLm75a(() => SimScuBbCard.Ambient);
        }

        public SimLm75a Lm75a { get; }
    }
}
