// Stand-in for the I2C cards behind the ADQ boards' I2C modules (part of the simulated bench,
// see Bench.cs). Each card keeps what is written to it and derives what is read from its state.
// An ADQ-4X card drives a current on each channel into a 10 Ω load; its DAC, its INA226 current
// and bus-voltage readback have a small fixed gain and offset error. Its output stages drop the
// rest of a 24 V supply and warm the card by 5 K/W over 25 °C; from 40 °C its fan runs. Each
// channel's INA226 keeps a configuration and an alert for its current and for its bus voltage
// (limits up to the chip's full scale, 81.92 mA over its 1 Ω shunt and 40.96 V) and raises the
// alert from the present readings. An ADQ-63/153 keeps its bus buffer and pull-up settings, an
// ADQ-61 its DO port, which a loopback plug wires to its DI port. A calibration fixture wires
// the outputs to the bench: the sum of all ADQ-4X output currents flows through a 10 Ω shunt on
// analog inputs 0 and 1 of the 8-channel AI module on the second 0x8412 board and through the
// simulated multimeter; analog input k of the 0xA354 board's first AI module sees the output
// voltage of ADQ-4X channel k.
// The chips on the cards (INA226, LM75A, MCP960X, PCA9698) keep their configuration and limits
// and read what their card puts on their inputs; SimI2CModule places the cards of the I2C board
// application (see the files named for them) on board 0's module.
using System;
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Circuits.Chips.LM75A;
using ALLDAQ_DLL.Circuits.Chips.MCP960X;
using ALLDAQ_DLL.Circuits.Chips.PCA9698;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated I2C module with the cards behind it.
    /// </summary>
    public class SimI2CModule : SimModule
    {
        private static bool _applicationCardsPlaced;

        public SimI2CModule(SimBoard board) : base(board, SimCodes.ModuleI2C, SimCodes.ClockNone, 0.0, 0)
        {
            // The first I2C module of the bench (board 0's) also carries one card of each kind
            // the I2C board application knows, and a device it cannot identify.
            if (_applicationCardsPlaced) return;
            _applicationCardsPlaced = true;
            Cards.Add(new SimScuBbCard("SCUBB-000105"));
            Cards.Add(new SimScuBbLcCard("SCUBBLC-000106"));
            Cards.Add(new SimCdiBbCard("CDIBB-000107"));
            Cards.Add(new SimI2CCard("ADQ-SCU-PB-50", "PB50-000108"));
            Cards.Add(new SimScuPb50Rev2Card("PB50R2-000109"));
            Cards.Add(new SimRbXCard("RBX-000110", ADQ_31_RB_X.Adq31RBXBoardVersion.AdqRBXBoardVersion450));
            Cards.Add(new SimAdq61Card("61-000111"));
            Cards.Add(new SimUcmXCard("UCMX-000112", ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCMX));
            Cards.Add(new SimLbUcmCard("UCMX-000113", "UCM5-000114"));
            Cards.Add(new SimScuAdjCard("SCUADJ-000115"));
            Cards.Add(new SimUnidentifiedDevice("0x70:3/0x50", UnidentifiedDevice.IdentificationState.EEPROMNotFormattedFound));
        }

        public List<SimI2CCard> Cards { get; } = new List<SimI2CCard>();
    }

    /// <summary>
    /// A simulated I2C card: its kind and the factory signature in its EEPROM.
    /// </summary>
    public class SimI2CCard
    {
        public SimI2CCard(string productFamily, string serialNumber)
        {
            ProductFamily = productFamily;
            SerialNumber = serialNumber;
        }

        public string ProductFamily { get; }
        public string SerialNumber { get; }
    }

    /// <summary>
    /// A device on an I2C module that cannot be identified as a card, at a path of multiplexer
    /// channel and address.
    /// </summary>
    public class SimUnidentifiedDevice : SimI2CCard
    {
        public SimUnidentifiedDevice(string path, UnidentifiedDevice.IdentificationState state) : base(null, null)
        {
            Path = path;
            State = state;
        }

        public string Path { get; }
        public UnidentifiedDevice.IdentificationState State { get; }
    }

    /// <summary>
    /// Calibration factors of one ADQ-4X channel, as stored in a calibration set.
    /// </summary>
    public struct SimCalibrationFactors
    {
        public double DacSlope, DacIntercept, InaSlope, InaIntercept, VoltageSlope, VoltageIntercept;

        public static SimCalibrationFactors Neutral =>
            new SimCalibrationFactors { DacSlope = 1.0, InaSlope = 1.0, VoltageSlope = 1.0 };
    }

    /// <summary>
    /// A simulated ADQ-4X current output card.
    /// </summary>
    public class SimAdq4XCard : SimI2CCard
    {
        /// <summary>Load resistance on each output, in ohm.</summary>
        public const double LoadResistance = 10.0;
        public const double DacGainError = 0.015;
        /// <summary>DAC offset error in mA.</summary>
        public const double DacOffsetError = 2.0;
        public const double InaGainError = -0.008;
        /// <summary>INA226 current offset error in mA.</summary>
        public const double InaOffsetError = -1.0;
        public const double BusVoltageGainError = 0.005;
        /// <summary>INA226 bus voltage offset error in V.</summary>
        public const double BusVoltageOffsetError = 0.02;
        public const int NumberOfCalibrationSets = 5;

        public const double SupplyVoltage = 24.0;
        public const double Ambient = 25.0;
        /// <summary>Warming of the card per watt its output stages dissipate, in K/W.</summary>
        public const double ThermalResistance = 5.0;
        public const double FanOnTemperature = 40.0;

        private readonly double[] _setCurrents;

        public SimAdq4XCard(string serialNumber, int numberOfChannels) : base("ADQ-4" + numberOfChannels, serialNumber)
        {
            _setCurrents = new double[numberOfChannels];
            CalibrationSets = new SimCalibrationFactors[NumberOfCalibrationSets][];
            for (int set = 0; set < NumberOfCalibrationSets; set++)
            {
                CalibrationSets[set] = Enumerable.Repeat(SimCalibrationFactors.Neutral, numberOfChannels).ToArray();
            }
            VoltageMeasurements = Enumerable.Range(0, numberOfChannels).Select(ch => new SimInaMeasurement()).ToArray();
            CurrentMeasurements = Enumerable.Range(0, numberOfChannels).Select(ch => new SimInaMeasurement()).ToArray();
        }

        public int NumberOfChannels => _setCurrents.Length;

        public SimInaMeasurement[] VoltageMeasurements { get; }
        public SimInaMeasurement[] CurrentMeasurements { get; }

        /// <summary>The card's temperature in °C.</summary>
        public double Temperature => Ambient + ThermalResistance *
            Enumerable.Range(0, NumberOfChannels).Sum(ch => (SupplyVoltage - OutputVoltage(ch)) * OutputCurrent(ch) / 1000.0);

        public bool FanOn => Temperature >= FanOnTemperature;

        /// <summary>Which of a channel's measurements raise their alert with the present readings.</summary>
        public ADQ_4X.Alert Alert(int channel) =>
            (CurrentMeasurements[channel].Raised(InaCurrent(channel), InaBusVoltage(channel)) ? ADQ_4X.Alert.CurrentAlert : ADQ_4X.Alert.NoAlert) |
            (VoltageMeasurements[channel].Raised(InaCurrent(channel), InaBusVoltage(channel)) ? ADQ_4X.Alert.VoltageAlert : ADQ_4X.Alert.NoAlert);

        /// <summary>The calibration sets in the card's EEPROM, one entry per channel.</summary>
        public SimCalibrationFactors[][] CalibrationSets { get; }

        /// <summary>Sets the DAC of a channel to a current in mA.</summary>
        public void SetCurrent(int channel, double milliAmpere) => _setCurrents[channel] = milliAmpere;

        /// <summary>The current that actually flows out of a channel, in mA.</summary>
        public double OutputCurrent(int channel) =>
            _setCurrents[channel] == 0.0 ? 0.0 : _setCurrents[channel] * (1.0 + DacGainError) + DacOffsetError;

        /// <summary>The output voltage of a channel over its load, in V.</summary>
        public double OutputVoltage(int channel) => OutputCurrent(channel) / 1000.0 * LoadResistance;

        /// <summary>The current the INA226 of a channel reads, in mA.</summary>
        public double InaCurrent(int channel) => OutputCurrent(channel) * (1.0 + InaGainError) + InaOffsetError;

        /// <summary>The bus voltage the INA226 of a channel reads, in V.</summary>
        public double InaBusVoltage(int channel) => OutputVoltage(channel) * (1.0 + BusVoltageGainError) + BusVoltageOffsetError;
    }

    /// <summary>
    /// The configuration of one measurement (current or bus voltage) of an ADQ-4X channel's INA226:
    /// averaging, conversion time and an alert whose limit is in mA (shunt alerts), V (bus alerts)
    /// or mW (power alert). It starts without a limit alert (conversion ready).
    /// </summary>
    public class SimInaMeasurement
    {
        public const double FullScaleCurrent = 81.92;
        public const double FullScaleBusVoltage = 40.96;

        public INA226.AveragingMode AveragingMode { get; set; } = INA226.AveragingMode.Average1;
        public INA226.ConversionTime ConversionTime { get; set; } = INA226.ConversionTime._1100us;
        public INA226.AlertFunction AlertFunction { get; set; } = INA226.AlertFunction.FlagConversionReady;
        public double AlertLimit { get; set; }

        /// <summary>Throws when the chip cannot hold the limit for the alert function.</summary>
        public static void CheckAlertLimit(INA226.AlertFunction alertFunction, double alertLimit)
        {
            double max = alertFunction == INA226.AlertFunction.FlagShuntOverVoltage || alertFunction == INA226.AlertFunction.FlagShuntUnderVoltage ? FullScaleCurrent
                : alertFunction == INA226.AlertFunction.FlagOverPowerLimit ? FullScaleCurrent * FullScaleBusVoltage : FullScaleBusVoltage;
            double min = max == FullScaleCurrent ? -max : 0.0;
            if (alertFunction != INA226.AlertFunction.FlagConversionReady && !(alertLimit >= min && alertLimit <= max))
            {
                throw new ArgumentOutOfRangeException(nameof(alertLimit), alertLimit, $"INA226: the {alertFunction} limit lies between {min} and {max}.");
            }
        }

        /// <summary>Whether the alert is raised by a current (mA) and bus voltage (V).</summary>
        public bool Raised(double current, double busVoltage)
        {
            switch (AlertFunction)
            {
                case INA226.AlertFunction.FlagShuntOverVoltage: return current > AlertLimit;
                case INA226.AlertFunction.FlagShuntUnderVoltage: return current < AlertLimit;
                case INA226.AlertFunction.FlagBusOverVoltage: return busVoltage > AlertLimit;
                case INA226.AlertFunction.FlagBusUnderVoltage: return busVoltage < AlertLimit;
                case INA226.AlertFunction.FlagOverPowerLimit: return current * busVoltage > AlertLimit;
                default: return false;
            }
        }
    }

    /// <summary>
    /// A simulated ADQ-63/153 card.
    /// </summary>
    public class SimAdq63Card : SimI2CCard
    {
        public SimAdq63Card(string serialNumber) : base("ADQ-63/153", serialNumber)
        {
        }

        public bool Buffer { get; set; }
        public ADQ_63_153.Pullup Pullup { get; set; }
    }

    /// <summary>
    /// A simulated ADQ-61 card.
    /// </summary>
    public class SimAdq61Card : SimI2CCard
    {
        public SimAdq61Card(string serialNumber) : base("ADQ-61", serialNumber)
        {
        }

        public byte DigitalOutput { get; set; }
        public byte DigitalInput => DigitalOutput;
    }

    /// <summary>
    /// The wiring of the calibration fixture between the ADQ-4X outputs and the bench's inputs.
    /// </summary>
    public static class SimFixture
    {
        /// <summary>Shunt resistance in the common return of the ADQ-4X outputs, in ohm.</summary>
        public const double ShuntResistance = 10.0;

        public static IEnumerable<SimAdq4XCard> Adq4XCards =>
            SimBench.Instance.Boards.SelectMany(b => b.Modules).OfType<SimI2CModule>().SelectMany(m => m.Cards).OfType<SimAdq4XCard>();

        /// <summary>The current through the shunt and the multimeter, in A.</summary>
        public static double ReturnCurrent()
        {
            double milliAmpere = 0.0;
            foreach (SimAdq4XCard card in Adq4XCards)
            {
                for (int ch = 0; ch < card.NumberOfChannels; ch++)
                {
                    milliAmpere += card.OutputCurrent(ch);
                }
            }
            return milliAmpere / 1000.0;
        }

        /// <summary>The output voltage on channel k of the ADQ-4X cards, in V.</summary>
        public static double OutputVoltage(int channel) =>
            Adq4XCards.Where(c => channel < c.NumberOfChannels).Sum(c => c.OutputVoltage(channel));
    }

    /// <summary>
    /// A simulated INA226 power monitor: keeps its configuration and alert setting and reads the
    /// shunt and bus voltage its card puts on it, 2.5 µV and 1.25 mV per count.
    /// </summary>
    public class SimIna226
    {
        private readonly Func<double> _shuntVoltage;
        private readonly Func<double> _busVoltage;

        public SimIna226(Func<double> shuntVoltage, Func<double> busVoltage)
        {
            _shuntVoltage = shuntVoltage;
            _busVoltage = busVoltage;
        }

        // Power-on configuration of the chip.
        public INA226.AveragingMode AveragingMode { get; set; } = INA226.AveragingMode.Average1;
        public INA226.ConversionTime ShuntConversionTime { get; set; } = INA226.ConversionTime._1100us;
        public INA226.ConversionTime BusConversionTime { get; set; } = INA226.ConversionTime._1100us;
        public INA226.AlertFunction AlertFunction { get; set; }
        public int AlertLimit { get; set; }

        public short ShuntVoltageRegister => Counts(_shuntVoltage() / 2.5e-6);
        public short BusVoltageRegister => Counts(_busVoltage() / 1.25e-3);

        private static short Counts(double counts) => (short)Math.Round(Math.Max(short.MinValue, Math.Min(short.MaxValue, counts)));
    }

    /// <summary>
    /// A simulated LM75A temperature sensor: reads its card's temperature in steps of 0.125 °C and
    /// keeps its over-temperature shutdown and hysteresis (−55..125 °C, steps of 0.5 °C). The
    /// hysteresis has to stay below the shutdown temperature; a write that breaks this fails.
    /// </summary>
    public class SimLm75a
    {
        private readonly Func<double> _temperature;

        public SimLm75a(Func<double> temperature)
        {
            _temperature = temperature;
        }

        public double Temperature => Math.Round(_temperature() / 0.125) * 0.125;
        // Power-on limits of the chip.
        public double OverTemperatureShutdown { get; private set; } = 80.0;
        public double Hysteresis { get; private set; } = 75.0;
        public LM75A.PolarityOvertemperatureShutdown Polarity { get; set; }

        public double SetOverTemperatureShutdown(double temperature)
        {
            double limit = Limit(temperature);
            if (limit <= Hysteresis)
            {
                throw new InvalidOperationException($"LM75A: the shutdown temperature {limit} °C would not lie above the hysteresis {Hysteresis} °C.");
            }
            return OverTemperatureShutdown = limit;
        }

        public double SetHysteresis(double temperature)
        {
            double limit = Limit(temperature);
            if (limit >= OverTemperatureShutdown)
            {
                throw new InvalidOperationException($"LM75A: the hysteresis {limit} °C would not lie below the shutdown temperature {OverTemperatureShutdown} °C.");
            }
            return Hysteresis = limit;
        }

        private static double Limit(double temperature)
        {
            if (temperature < -55.0 || temperature > 125.0)
            {
                throw new ArgumentOutOfRangeException(nameof(temperature), temperature, "LM75A limits lie between -55 °C and 125 °C.");
            }
            return Math.Round(temperature * 2.0) / 2.0;
        }
    }

    /// <summary>
    /// One alert of a simulated MCP960X: its limit (0.0625 °C per count), hysteresis (1 °C per
    /// count), direction, enable and output mode, and whether it is asserted.
    /// </summary>
    public class SimMcp960xAlert
    {
        public short Limit { get; set; }
        public short Hysteresis { get; set; }
        public MCP960X.TemperatureDirection Direction { get; set; }
        public bool Enabled { get; set; }
        public bool OutputMode { get; set; }
        public bool Asserted { get; private set; }

        /// <summary>
        /// Follows the hot-junction temperature: a rising alert asserts at the limit and releases
        /// below limit − hysteresis, a falling one the other way round.
        /// </summary>
        public void Update(double hotJunction)
        {
            double limit = Limit * 0.0625;
            bool rising = Direction == MCP960X.TemperatureDirection.Rising;
            if (!Enabled) Asserted = false;
            else if (rising ? hotJunction >= limit : hotJunction <= limit) Asserted = true;
            else if (rising ? hotJunction < limit - Hysteresis : hotJunction > limit + Hysteresis) Asserted = false;
        }
    }

    /// <summary>
    /// A simulated MCP960X thermocouple converter: keeps its configuration and four alerts and
    /// reads the hot and cold junction temperatures of its card, 0.0625 °C per count.
    /// </summary>
    public class SimMcp960x
    {
        private readonly Func<double> _hotJunction;
        private readonly Func<double> _coldJunction;

        public SimMcp960x(Func<double> hotJunction, Func<double> coldJunction)
        {
            _hotJunction = hotJunction;
            _coldJunction = coldJunction;
        }

        public MCP960X.ThermoCoupleType ThermoCoupleType { get; set; }
        public MCP960X.FilterCoefficient FilterCoefficient { get; set; }
        public MCP960X.ADCMeasurementResolution Resolution { get; set; }
        public SimMcp960xAlert[] Alerts { get; } = Enumerable.Range(0, 4).Select(a => new SimMcp960xAlert()).ToArray();

        public short HotJunctionRegister => (short)Math.Round(_hotJunction() / 0.0625);
        public short ColdJunctionRegister => (short)Math.Round(_coldJunction() / 0.0625);

        /// <summary>Updates the alerts to the present hot-junction temperature.</summary>
        public void UpdateAlerts()
        {
            foreach (SimMcp960xAlert alert in Alerts) alert.Update(_hotJunction());
        }
    }

    /// <summary>
    /// A simulated PCA9698 with five 8-bit ports: keeps its output registers and port
    /// configuration; a card may wire inputs to some of its ports.
    /// </summary>
    public class SimPca9698
    {
        public byte[] Outputs { get; } = new byte[5];
        public PCA9698.OutConfig[] OutConfigs { get; } = new PCA9698.OutConfig[5];
        public PCA9698.OutStructureConfig[] OutStructureConfigs { get; } = new PCA9698.OutStructureConfig[5];

        /// <summary>The level of a port's pins; unwired ports read back their output register.</summary>
        public virtual byte Read(int port) => Outputs[port];

        public virtual void Write(int port, byte value) => Outputs[port] = value;
    }
}
