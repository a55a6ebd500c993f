// Stand-in for the vendor library's ADQ-SCU-BB and ADQ-SCU-BB-LC card classes: wrap the simulated
// cards of the bench (see Simulation/ScuBbCard.cs), so what is written to them stays across
// searches.
using System;
using System.Linq;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Circuits.Chips.LM75A;
using ALLDAQ_DLL.Simulation;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ-SCU-BB signal conditioning base board: 32 analog inputs, 8 analog outputs and an
    /// accessory power supply with 8 relays.
    /// </summary>
    public class ADQ_SCU_BB : I2CDevice
    {
        public enum Enable { OFF, ON }

        public enum SeDiff { SingleEnded, Differential }

        public enum Mute { OFF, ON }

        public enum AOGain { Low, High }

        /// <summary>An analog output, or all of them (CAll).</summary>
        public enum AOChannel { CAll, C0, C1, C2, C3, C4, C5, C6, C7 }

        [Flags]
        public enum RelayAPS : byte { R0 = 1 << 0, R1 = 1 << 1, R2 = 1 << 2, R3 = 1 << 3, R4 = 1 << 4, R5 = 1 << 5, R6 = 1 << 6, R7 = 1 << 7 }

        /// <summary>All analog inputs, a group of eight (Zero: C0..C7 to Three: C24..C31), or one.</summary>
        public enum AIChannel
        {
            All, Zero, One, Two, Three,
            C0, C1, C2, C3, C4, C5, C6, C7, C8, C9, C10, C11, C12, C13, C14, C15,
            C16, C17, C18, C19, C20, C21, C22, C23, C24, C25, C26, C27, C28, C29, C30, C31,
        }

        public enum Coupling { DC, AC }

        public enum AIGain { Low, High }

        public enum Attenuation { Low, High }

        public enum Gain { dB_0, dB_1, dB_2, dB_3, dB_4, dB_5, dB_6, dB_7, dB_8, dB_9, dB_10, dB_11, dB_12, dB_13, dB_14, dB_15 }

        public enum Filter
        {
            _490kHz_40kHz, _411kHz_36kHz, _357kHz_460kHz, _318kHz_490kHz, _278kHz_696kHz, _254kHz_768kHz, _235kHz_924kHz, _219kHz_10MHz,
            _352kHz_400kHz, _314kHz_338kHz, _281kHz_306kHz, _254kHz_290kHz, _231kHz_262kHz, _212kHz_246kHz, _196kHz_232kHz, _182kHz_222kHz,
        }

        private readonly SimScuBbCard _card;

        public ADQ_SCU_BB(I2CModule module, SimScuBbCard card) : base(module, card)
        {
            _card = card;
        }

        public void GetTemperature(out double temperature) => temperature = _card.Lm75a.Temperature;

        public void GetHysteresisTemperature(out double temperature) => temperature = _card.Lm75a.Hysteresis;

        public void GetOverTemperatureShutdown(out double temperature) => temperature = _card.Lm75a.OverTemperatureShutdown;

        public void GetPolarityOverTemperatureShutdown(out LM75A.PolarityOvertemperatureShutdown polarity) => polarity = _card.Lm75a.Polarity;

        // The analog outputs' settings, one entry per output C0..C7; a set with CAll sets all eight.
        public void GetAnalogOutputEnable(out Enable[] enables) => enables = _card.AOEnables.ToArray();

        public void SetAnalogOutputEnable(AOChannel channel, Enable enable) => Set(_card.AOEnables, channel, enable);

        public void GetAnalogOutputGain(out AOGain[] gains) => gains = _card.AOGains.ToArray();

        public void SetAnalogOutputGain(AOChannel channel, AOGain gain) => Set(_card.AOGains, channel, gain);

        public void GetAnalogOutputMute(out Mute[] mutes) => mutes = _card.AOMutes.ToArray();

        public void SetAnalogOutputMute(AOChannel channel, Mute mute) => Set(_card.AOMutes, channel, mute);

        public void GetAnalogOutputSeDiff(out SeDiff[] seDiffs) => seDiffs = _card.AOSeDiffs.ToArray();

        public void SetAnalogOutputSeDiff(AOChannel channel, SeDiff seDiff) => Set(_card.AOSeDiffs, channel, seDiff);

        /// <summary>Reads for each output whether its relay routes it to the analog input.</summary>
        public void GetAnalogOutputToAnalogInput(out RelayValue[] relays) => relays = _card.AOToAI.ToArray();

        public void SetAnalogOutputToAnalogInput(AOChannel channel, RelayValue relay) => Set(_card.AOToAI, channel, relay);

        /// <summary>Reads the relays whose supply is in operation.</summary>
        public void GetAccessoryPowerSupplyRelay(out RelayAPS inOperation) => inOperation = _card.AccessoryRelays;

        /// <summary>Puts the supplies of relays in or out of operation.</summary>
        public void SetAccessoryPowerSupplyRelay(RelayAPS relays, Mode mode)
        {
            switch (mode)
            {
                case Mode.InOperation: _card.AccessoryRelays |= relays; break;
                case Mode.NotInOperation: _card.AccessoryRelays &= ~relays; break;
                default: throw new ArgumentException($"An accessory supply is {Mode.InOperation} or {Mode.NotInOperation}, not {mode}.", nameof(mode));
            }
        }

        /// <summary>Reads the settings of the 32 analog inputs, one entry per input.</summary>
        public void GetAnalogInputs(out Coupling[] couplings, out AIGain[] aIGains, out Attenuation[] attenuations, out Gain[] gains, out Filter[] filters)
        {
            couplings = _card.Couplings.ToArray();
            aIGains = _card.AIGains.ToArray();
            attenuations = _card.Attenuations.ToArray();
            gains = _card.Gains.ToArray();
            filters = _card.Filters.ToArray();
        }

        public void SetCoupling(AIChannel channel, Coupling coupling) => Set(_card.Couplings, channel, coupling);

        public void SetAIGain(AIChannel channel, AIGain aIGain) => Set(_card.AIGains, channel, aIGain);

        public void SetAttenuation(AIChannel channel, Attenuation attenuation) => Set(_card.Attenuations, channel, attenuation);

        public void SetGain(AIChannel channel, Gain gain) => Set(_card.Gains, channel, gain);

        public void SetFilter(AIChannel channel, Filter filter) => Set(_card.Filters, channel, filter);

        private static void Set<T>(T[] settings, AOChannel channel, T value)
        {
            for (int c = 0; c < settings.Length; c++)
            {
                if (channel == AOChannel.CAll || (int)channel == c + 1) settings[c] = value;
            }
        }

        private static void Set<T>(T[] settings, AIChannel channel, T value)
        {
            for (int c = 0; c < settings.Length; c++)
            {
                if (channel == AIChannel.All || (int)channel == c / 8 + 1 || (int)channel == c + 5) settings[c] = value;
            }
        }
    }

    /// <summary>
    /// An ADQ-SCU-BB-LC signal conditioning base board.
    /// </summary>
    public class ADQ_SCU_BB_LC : I2CDevice
    {
        private readonly SimScuBbLcCard _card;

        public ADQ_SCU_BB_LC(I2CModule module, SimScuBbLcCard card) : base(module, card)
        {
            _card = card;
        }

        public void GetTemperature(out double temperature) => temperature = _card.Lm75a.Temperature;

        public void GetHysteresisTemperature(out double temperature) => temperature = _card.Lm75a.Hysteresis;

        public void GetOverTemperatureShutdown(out double temperature) => temperature = _card.Lm75a.OverTemperatureShutdown;

        public void GetPolarityOverTemperatureShutdown(out LM75A.PolarityOvertemperatureShutdown polarity) => polarity = _card.Lm75a.Polarity;
    }
}
