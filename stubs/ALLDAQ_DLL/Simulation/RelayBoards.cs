// Stand-in for an ADQ-SCU-PB-50 Rev2 power board and an ADQ-31-RB-X relay board (part of the
// simulated bench, see I2CCards.cs); both keep which relays are closed. The power board's
// auxiliary relays RU Aux 2..5 switch supplies of 5, 12, 15 and 24 V onto fixed loads of 100,
// 240, 150 and 480 Ω; it measures an open output as 0 V and 0 A. The relay board has 16 relays in
// group C0 and 16 in group C1, of which version 450 fits only the first 8.
using ALLDAQ_DLL.Cards;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated ADQ-SCU-PB-50 Rev2 card.
    /// </summary>
    public class SimScuPb50Rev2Card : SimI2CCard
    {
        public static readonly ADQ_SCU_PB_50_Rev2.RelayPB[] AuxRelays =
        {
            ADQ_SCU_PB_50_Rev2.RelayPB.RUAux2, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux3, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux4, ADQ_SCU_PB_50_Rev2.RelayPB.RUAux5,
        };
        public static readonly double[] AuxSupply = { 5.0, 12.0, 15.0, 24.0 };
        public static readonly double[] AuxLoad = { 100.0, 240.0, 150.0, 480.0 };

        public SimScuPb50Rev2Card(string serialNumber) : base("ADQ-SCU-PB-50 Rev2", serialNumber)
        {
        }

        public ADQ_SCU_PB_50_Rev2.RelayPB Relays { get; set; }

        /// <summary>The voltage on auxiliary output k (0..3), in V.</summary>
        public double AuxVoltage(int output) => (Relays & AuxRelays[output]) != 0 ? AuxSupply[output] : 0.0;

        /// <summary>The current out of auxiliary output k, in A.</summary>
        public double AuxCurrent(int output) => AuxVoltage(output) / AuxLoad[output];
    }

    /// <summary>
    /// A simulated ADQ-31-RB-X card of a version.
    /// </summary>
    public class SimRbXCard : SimI2CCard
    {
        public SimRbXCard(string serialNumber, ADQ_31_RB_X.Adq31RBXBoardVersion version) : base("ADQ-31-RB-X", serialNumber)
        {
            Version = version;
        }

        public ADQ_31_RB_X.Adq31RBXBoardVersion Version { get; }

        /// <summary>The relays the version has.</summary>
        public ADQ_31_RB_X.RelayRB Fitted => Version == ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardVersion450
            ? ADQ_31_RB_X.RelayRB.C0 | (ADQ_31_RB_X.RelayRB)0x00FF0000 : ADQ_31_RB_X.RelayRB.C0 | ADQ_31_RB_X.RelayRB.C1;

        public ADQ_31_RB_X.RelayRB Relays { get; set; }
    }
}
