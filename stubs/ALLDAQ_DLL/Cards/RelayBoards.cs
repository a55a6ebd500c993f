// Stand-in for the vendor library's ADQ-SCU-PB-50 Rev2 and ADQ-31-RB-X card classes: wrap the
// simulated cards of the bench (see Simulation/RelayBoards.cs), so what is written to them stays
// across searches.
using System;
using System.ComponentModel;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ-SCU-PB-50 power board, revision 2: ten relays, four of them switching auxiliary
    /// supplies whose voltage and current it measures.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2 : I2CDevice
    {
        /// <summary>The relays; several may be switched at once.</summary>
        [Flags]
        public enum RelayPB : ushort
        {
            [Description("RU 0")] RU0 = 1 << 0,
            [Description("RU 1")] RU1 = 1 << 1,
            [Description("RU Aux 2")] RUAux2 = 1 << 2,
            [Description("RU Aux 3")] RUAux3 = 1 << 3,
            [Description("RU Aux 4")] RUAux4 = 1 << 4,
            [Description("RU Aux 5")] RUAux5 = 1 << 5,
            [Description("RU Sense 0")] RUSense0 = 1 << 6,
            [Description("RU Sense 1")] RUSense1 = 1 << 7,
            [Description("RU Just 0")] RUJust0 = 1 << 8,
            [Description("RU Just 1")] RUJust1 = 1 << 9,
        }

        private readonly SimScuPb50Rev2Card _card;

        public ADQ_SCU_PB_50_Rev2(I2CModule module, SimScuPb50Rev2Card card) : base(module, card)
        {
            _card = card;
        }

        public void SetRelay(RelayPB relays, bool closed) => _card.Relays = closed ? _card.Relays | relays : _card.Relays & ~relays;

        public void GetRelays(out RelayPB closedRelays) => closedRelays = _card.Relays;

        /// <summary>Measures the output of an auxiliary relay: its voltage in V and current in A.</summary>
        public void GetMeasurement(RelayPB relay, out double voltage, out double current)
        {
            int output = Array.IndexOf(SimScuPb50Rev2Card.AuxRelays, relay);
            if (output < 0) throw new ArgumentException($"The {relay} relay switches no measured supply.", nameof(relay));
            voltage = _card.AuxVoltage(output);
            current = _card.AuxCurrent(output);
        }
    }

    /// <summary>
    /// An ADQ-31-RB-X relay board with two groups of relays: 16 and 8 (version 450) or 16 and 16.
    /// </summary>
    public class ADQ_31_RB_X : I2CDevice
    {
        public enum Adq31RBXBoardVersion
        {
            [Description("ADQ-31-RB-X")] AdqRBXBoardUnknown,
            [Description("ADQ-31-RB-450")] AdqRBXBoardVersion450,
            [Description("ADQ-31-RB-600")] AdqRBXBoardVersion600,
        }

        /// <summary>
        /// The relays R0..R15 of groups C0 and C1; C0 and C1 name all relays of their group. Several
        /// may be switched at once.
        /// </summary>
        [Flags]
        public enum RelayRB : uint
        {
            C0 = 0x0000FFFF, C1 = 0xFFFF0000,
            C0R0 = 1u << 0, C0R1 = 1u << 1, C0R2 = 1u << 2, C0R3 = 1u << 3, C0R4 = 1u << 4, C0R5 = 1u << 5, C0R6 = 1u << 6, C0R7 = 1u << 7,
            C0R8 = 1u << 8, C0R9 = 1u << 9, C0R10 = 1u << 10, C0R11 = 1u << 11, C0R12 = 1u << 12, C0R13 = 1u << 13, C0R14 = 1u << 14, C0R15 = 1u << 15,
            C1R0 = 1u << 16, C1R1 = 1u << 17, C1R2 = 1u << 18, C1R3 = 1u << 19, C1R4 = 1u << 20, C1R5 = 1u << 21, C1R6 = 1u << 22, C1R7 = 1u << 23,
            C1R8 = 1u << 24, C1R9 = 1u << 25, C1R10 = 1u << 26, C1R11 = 1u << 27, C1R12 = 1u << 28, C1R13 = 1u << 29, C1R14 = 1u << 30, C1R15 = 1u << 31,
        }

        private readonly SimRbXCard _card;

        public ADQ_31_RB_X(I2CModule module, SimRbXCard card) : base(module, card)
        {
            _card = card;
        }

        public Adq31RBXBoardVersion Version => _card.Version;

        /// <summary>Switches relays; relays the board's version does not have throw.</summary>
        public void SetRelay(RelayRB relays, bool closed)
        {
            if ((relays & ~_card.Fitted) != 0) throw new ArgumentException($"The {Utilities.EnumDescription.GetDescription(Version)} has no relays {relays & ~_card.Fitted}.", nameof(relays));
            _card.Relays = closed ? _card.Relays | relays : _card.Relays & ~relays;
        }

        public void GetRelays(out RelayRB closedRelays) => closedRelays = _card.Relays;

        /// <summary>Opens every relay.</summary>
        public void Reset() => _card.Relays = 0;
    }
}
