// Stand-in for the vendor library's ADQ-UCM-X and ADQ-LB-UCM card classes: wrap the simulated cards
// of the bench (see Simulation/LbUcmCard.cs), so what is written to them stays across searches.
using System;
using System.ComponentModel;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Simulation;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ-UCM-X card.
    /// </summary>
    public class ADQ_UCM_X : I2CDevice
    {
        public enum AdqUCMXBoardVersion
        {
            [Description("ADQ-UCM-X")] AdqUCMX,
            [Description("ADQ-UCM-5")] AdqUCM5,
        }

        private readonly SimUcmXCard _card;

        public ADQ_UCM_X(I2CModule module, SimUcmXCard card) : base(module, card)
        {
            _card = card;
            Version = card.Version;
        }

        public AdqUCMXBoardVersion Version { get; }

        /// <summary>Reads the levels of the PCA9698's five ports.</summary>
        public void GetPorts(out byte portZero, out byte portOne, out byte portTwo, out byte portThree, out byte portFour)
        {
            portZero = _card.Level(0);
            portOne = _card.Level(1);
            portTwo = _card.Level(2);
            portThree = _card.Level(3);
            portFour = _card.Level(4);
        }

        public void SetPort(PCA9698.Port port, byte value) => _card.Expander.Write(SimUcmXCard.CheckPort(port), value);

        /// <summary>Sets the output stage and the direction of a port.</summary>
        public void SetOutStructureConfig(PCA9698.Port port, PCA9698.OutStructureConfig outStructureConfig, PCA9698.OutConfig outConfig)
        {
            _card.Expander.OutStructureConfigs[SimUcmXCard.CheckPort(port)] = outStructureConfig;
            _card.Expander.OutConfigs[(int)port] = outConfig;
        }

        /// <summary>Puts the ports back to their power-on state.</summary>
        public void Reset() => _card.Reset();
    }

    /// <summary>
    /// An ADQ-LB-UCM load board: four modules of eight channels with a reference and a load relay
    /// each, and the EXT1 extension with 16 custom relays, driven by two ADQ-UCM-X cards.
    /// </summary>
    public class ADQ_LB_UCM
    {
        [Flags]
        public enum ChannelLB : byte { LB1 = 1 << 0, LB2 = 1 << 1, LB3 = 1 << 2, LB4 = 1 << 3, LB5 = 1 << 4, LB6 = 1 << 5, LB7 = 1 << 6, LB8 = 1 << 7 }

        [Flags]
        public enum ChannelCustom : ushort
        {
            INT1 = 1 << 0, INT2 = 1 << 1, INT3 = 1 << 2, INT4 = 1 << 3, INT5 = 1 << 4, INT6 = 1 << 5, INT7 = 1 << 6, INT8 = 1 << 7,
            INT9 = 1 << 8, INT10 = 1 << 9, INT11 = 1 << 10, INT12 = 1 << 11, INT13 = 1 << 12, INT14 = 1 << 13, INT15 = 1 << 14, INT16 = 1 << 15,
        }

        private readonly SimLbUcmCard _card;

        public ADQ_LB_UCM(I2CModule module, SimLbUcmCard card)
        {
            _card = card;
            i2CModule = module;
            ADQ_UCM_X_A = new ADQ_UCM_X(module, card.CardA);
            ADQ_UCM_X_B = new ADQ_UCM_X(module, card.CardB);
        }

        public I2CModule i2CModule { get; }
        public ADQ_UCM_X ADQ_UCM_X_A { get; }
        public ADQ_UCM_X ADQ_UCM_X_B { get; }

        /// <summary>The slot of the EXT1 extension.</summary>
        public uint FIXED_MODULE_SLOT => SimLbUcmCard.ExtensionSlot;

        /// <summary>The reference voltage against which the channel IDs are measured, in V.</summary>
        public double URef { get => _card.URef; set => _card.URef = value; }

        /// <summary>Reads the load resistor (Ω) and power rating (W) of each channel of a module.</summary>
        public void GetID(uint module, out double[] resistor, out double[] power)
        {
            resistor = _card.MeasuredResistors(CheckModule(module));
            power = _card.MeasuredPowers((int)module);
        }

        public void GetRefRelay(uint module, ref ChannelLB closedRelays) => closedRelays = _card.RefRelays[CheckModule(module)];

        public void GetLoadRelay(uint module, ref ChannelLB closedRelays) => closedRelays = _card.LoadRelays[CheckModule(module)];

        public void SetRefRelay(uint module, ChannelLB channels, RelayValue value) =>
            _card.RefRelays[CheckModule(module)] = Switch(_card.RefRelays[module], channels, value);

        public void SetLoadRelay(uint module, ChannelLB channels, RelayValue value) =>
            _card.LoadRelays[CheckModule(module)] = Switch(_card.LoadRelays[module], channels, value);

        public void GetCustomRelay(uint module, ref ChannelCustom closedRelays)
        {
            CheckExtension(module);
            closedRelays = _card.CustomRelays;
        }

        public void SetCustomRelay(uint module, ChannelCustom channels, RelayValue value)
        {
            CheckExtension(module);
            _card.CustomRelays = value == RelayValue.ON ? _card.CustomRelays | channels : _card.CustomRelays & ~channels;
        }

        /// <summary>Opens every relay.</summary>
        public void Reset() => _card.Reset();

        private static ChannelLB Switch(ChannelLB relays, ChannelLB channels, RelayValue value) =>
            value == RelayValue.ON ? relays | channels : relays & ~channels;

        private static int CheckModule(uint module)
        {
            if (module >= SimLbUcmCard.NumberOfModules)
            {
                throw new ArgumentOutOfRangeException(nameof(module), module, $"The load board has modules 0 to {SimLbUcmCard.NumberOfModules - 1}.");
            }
            return (int)module;
        }

        private void CheckExtension(uint module)
        {
            if (module != FIXED_MODULE_SLOT)
            {
                throw new ArgumentOutOfRangeException(nameof(module), module, $"The EXT1 extension sits in slot {FIXED_MODULE_SLOT}.");
            }
        }
    }
}
