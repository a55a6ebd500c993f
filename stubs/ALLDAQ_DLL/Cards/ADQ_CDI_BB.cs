// Stand-in for the vendor library's ADQ-CDI-BB card class: wraps the simulated card of the bench
// (see Simulation/CdiBbCard.cs), so what is written to it stays with the card across searches.
using System;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Cards.Path;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Circuits.Chips.LM75A;
using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.Simulation;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ-CDI-BB base board for four devices under test (DUTs).
    /// </summary>
    public class ADQ_CDI_BB : I2CDevice
    {
        public enum DUT { DUT0, DUT1, DUT2, DUT3 }

        /// <summary>
        /// The 16 relays, four per DUT; several may be switched at once.
        /// </summary>
        [Flags]
        public enum Relay : ushort
        {
            RelayPwGoodDut0SamePower = 1 << 0, RelayPwGoodDut0ResetB = 1 << 1, RelayPwGoodDut0PowerCycle = 1 << 2, RelayPwGoodDut0SenseWire = 1 << 3,
            RelayPwGoodDut1SamePower = 1 << 4, RelayPwGoodDut1ResetB = 1 << 5, RelayPwGoodDut1PowerCycle = 1 << 6, RelayPwGoodDut1SenseWire = 1 << 7,
            RelayPwGoodDut2SamePower = 1 << 8, RelayPwGoodDut2ResetB = 1 << 9, RelayPwGoodDut2PowerCycle = 1 << 10, RelayPwGoodDut2SenseWire = 1 << 11,
            RelayPwGoodDut3SamePower = 1 << 12, RelayPwGoodDut3ResetB = 1 << 13, RelayPwGoodDut3PowerCycle = 1 << 14, RelayPwGoodDut3SenseWire = 1 << 15,
        }

        private readonly SimCdiBbCard _card;

        public ADQ_CDI_BB(I2CModule module, SimCdiBbCard card) : base(module, card)
        {
            _card = card;
            PathBaseBoard = new I2CPath();
            PCA9698_Relays = new PCA9698(card.PowerPorts, PathBaseBoard);
        }

        public I2CPath PathBaseBoard { get; }

        /// <summary>The expander that switches the DUTs' power relays and current ranges.</summary>
        public PCA9698 PCA9698_Relays { get; }

        public INA226 INAPowerChip(int dut) => new INA226(_card.PowerMonitors[dut], PathBaseBoard);

        /// <summary>The monitor of rail num (0..2) of a DUT.</summary>
        public INA226 UChip(int dut, int num) => new INA226(_card.RailMonitors[dut, num], PathBaseBoard);

        public MCP960X TemperatureChip(int dut) => new MCP960X(_card.Thermocouples[dut], PathBaseBoard);

        public void GetTemperature(out double temperature) => temperature = _card.Lm75a.Temperature;

        public void GetHysteresisTemperature(out double temperature) => temperature = _card.Lm75a.Hysteresis;

        public void GetOverTemperatureShutdown(out double temperature) => temperature = _card.Lm75a.OverTemperatureShutdown;

        public void GetPolarityOverTemperatureShutdown(out LM75A.PolarityOvertemperatureShutdown polarity) => polarity = _card.Lm75a.Polarity;

        public void SetPolarityOverTemperatureShutdown(LM75A.PolarityOvertemperatureShutdown polarity) => _card.Lm75a.Polarity = polarity;

        /// <summary>Sets the hysteresis; gives the value the chip took (steps of 0.5 °C).</summary>
        public void SetHysteresisTemperature(double temperature, out double adapted) => adapted = _card.Lm75a.SetHysteresis(temperature);

        /// <summary>Sets the shutdown temperature; gives the value the chip took (steps of 0.5 °C).</summary>
        public void SetOverTemperatureShutdown(double temperature, out double adapted) => adapted = _card.Lm75a.SetOverTemperatureShutdown(temperature);

        public void SetRelays(Relay relays, bool closed) =>
            _card.Relays = (ushort)(closed ? _card.Relays | (ushort)relays : _card.Relays & ~(ushort)relays);

        public void GetRelays(out Relay closedRelays) => closedRelays = (Relay)_card.Relays;

        /// <summary>Reads the DI, DO or DIO port of each DUT.</summary>
        public void GetDigitalPorts(DigitalPortType type, out byte dut0, out byte dut1, out byte dut2, out byte dut3)
        {
            byte[] ports = new byte[4];
            for (int d = 0; d < 4; d++)
            {
                switch (type)
                {
                    case DigitalPortType.DI: ports[d] = _card.DigitalInput(d); break;
                    case DigitalPortType.DO: ports[d] = _card.DigitalOutputs[d]; break;
                    case DigitalPortType.DIO: ports[d] = _card.InOutLevel(d); break;
                    default: throw new ArgumentException($"The card has no {type} ports.", nameof(type));
                }
            }
            dut0 = ports[0];
            dut1 = ports[1];
            dut2 = ports[2];
            dut3 = ports[3];
        }

        /// <summary>Writes the DO or DIO port of a DUT.</summary>
        public void SetDigitalPort(DigitalPortType type, DUT dut, byte value)
        {
            switch (type)
            {
                case DigitalPortType.DO: _card.DigitalOutputs[(int)dut] = value; break;
                case DigitalPortType.DIO: _card.DigitalInOuts[(int)dut] = value; break;
                default: throw new ArgumentException($"The {type} ports cannot be written.", nameof(type));
            }
        }

        /// <summary>Reads the configuration of a DUT's DIO port.</summary>
        public void GetConfigDigitalPort(uint dut, out PCA9698.OutConfig outConfig, out PCA9698.OutStructureConfig outStructureConfig)
        {
            outConfig = _card.InOutConfigs[CheckDut(dut)];
            outStructureConfig = _card.InOutStructures[dut];
        }

        public void SetConfigDigitalPort(uint dut, PCA9698.OutConfig outConfig, PCA9698.OutStructureConfig outStructureConfig)
        {
            _card.InOutConfigs[CheckDut(dut)] = outConfig;
            _card.InOutStructures[dut] = outStructureConfig;
        }

        /// <summary>Routes the audio port to a DUT, or switches it off.</summary>
        public void SelectAudioPort(bool on, uint dut)
        {
            _card.AudioDut = (uint)CheckDut(dut);
            _card.AudioOn = on;
        }

        public void GetAudioPort(out bool on, out uint dut)
        {
            on = _card.AudioOn;
            dut = _card.AudioDut;
        }

        /// <summary>Reads the configuration of rail monitor num (0..2) of a DUT.</summary>
        public void GetINAConfiguration(uint dut, uint num, out INA226.AveragingMode averagingMode,
                                        out INA226.ConversionTime shuntConversionTime, out INA226.ConversionTime busConversionTime)
        {
            SimIna226 chip = _card.RailMonitors[CheckDut(dut), num];
            averagingMode = chip.AveragingMode;
            shuntConversionTime = chip.ShuntConversionTime;
            busConversionTime = chip.BusConversionTime;
        }

        public void SetINAConfiguration(uint dut, uint num, INA226.AveragingMode averagingMode,
                                        INA226.ConversionTime shuntConversionTime, INA226.ConversionTime busConversionTime)
        {
            SimIna226 chip = _card.RailMonitors[CheckDut(dut), num];
            chip.AveragingMode = averagingMode;
            chip.ShuntConversionTime = shuntConversionTime;
            chip.BusConversionTime = busConversionTime;
        }

        /// <summary>Reads a DUT's power monitor: its shunt (2.5 µV) and bus (1.25 mV) register.</summary>
        public void GetPowerValues(uint dut, out short current, out short voltage)
        {
            SimIna226 chip = _card.PowerMonitors[CheckDut(dut)];
            current = chip.ShuntVoltageRegister;
            voltage = chip.BusVoltageRegister;
        }

        /// <summary>
        /// Reads a DUT's thermocouple converter: hot and cold junction (0.0625 °C), open and short
        /// circuit, the level of each alert pin (active low) and whether each alert is enabled.
        /// </summary>
        public void GetTempAndAlertValues(uint dut, out short tempHot, out short tempCold, out bool openCircuit, out bool shortCircuit,
                                          out bool alert1Level, out bool alert2Level, out bool alert3Level, out bool alert4Level,
                                          out bool alert1Enabled, out bool alert2Enabled, out bool alert3Enabled, out bool alert4Enabled)
        {
            SimMcp960x chip = _card.Thermocouples[CheckDut(dut)];
            chip.UpdateAlerts();
            tempHot = chip.HotJunctionRegister;
            tempCold = chip.ColdJunctionRegister;
            openCircuit = false;
            shortCircuit = false;
            alert1Level = !chip.Alerts[0].Asserted;
            alert2Level = !chip.Alerts[1].Asserted;
            alert3Level = !chip.Alerts[2].Asserted;
            alert4Level = !chip.Alerts[3].Asserted;
            alert1Enabled = chip.Alerts[0].Enabled;
            alert2Enabled = chip.Alerts[1].Enabled;
            alert3Enabled = chip.Alerts[2].Enabled;
            alert4Enabled = chip.Alerts[3].Enabled;
        }

        private static int CheckDut(uint dut)
        {
            if (dut > 3) throw new ArgumentOutOfRangeException(nameof(dut), dut, "The card has DUTs 0 to 3.");
            return (int)dut;
        }
    }
}
