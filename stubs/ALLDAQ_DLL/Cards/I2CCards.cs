// Stand-in for the vendor library's I2C card classes: each wraps a card of the simulated bench
// (see Simulation/I2CCards.cs), so what is written to it stays with the card across searches.
// The cards of the I2C board application with more to them have files of their own.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An I2C card found behind an I2C module.
    /// </summary>
    public abstract class I2CDevice
    {
        protected I2CDevice(I2CModule module, SimI2CCard card)
        {
            i2CModule = module;
            FactorySignature = new StructFactorySignature
            {
                ProductFamily = card.ProductFamily,
                StringProductFamily = card.ProductFamily,
                StringSerialNumber = card.SerialNumber,
            };
        }

        public I2CModule i2CModule { get; }

        public StructFactorySignature FactorySignature { get; }

        /// <summary>The card's identification as header and content pairs.</summary>
        public IEnumerable<ItemHeader> BoardInformation => FactorySignature.BoardInformation();
    }

    /// <summary>
    /// A device found behind an I2C module that is no known card.
    /// </summary>
    public class UnidentifiedDevice
    {
        public enum IdentificationState { UnknownFactorySignatureFound, NoEEPROMFound, EEPROMNotFormattedFound, NoBoardFound, Failed }

        public UnidentifiedDevice(I2CModule module, SimUnidentifiedDevice device)
        {
            i2CModule = module;
            State = device.State;
            StringI2CPath = device.Path;
        }

        public I2CModule i2CModule { get; }
        public IdentificationState State { get; }

        /// <summary>The multiplexer channel and address of the device.</summary>
        public string StringI2CPath { get; }
    }

    /// <summary>
    /// The ADQ-4 card family.
    /// </summary>
    public abstract class ADQ_4 : I2CDevice
    {
        protected ADQ_4(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }

        /// <summary>
        /// Correction factors of one channel: DAC, INA226 current and bus voltage, each as slope
        /// and intercept (currents in mA, voltages in V).
        /// </summary>
        public struct CalibrationData
        {
            public double corrFactorDACSlope;
            public double corrFactorDACIntercept;
            public double corrFactorINASlope;
            public double corrFactorINAIntercept;
            public double corrFactorVoltageSlope;
            public double corrFactorVoltageIntercept;
        }
    }

    /// <summary>
    /// An ADQ-4X current output card with 2, 4 or 8 channels.
    /// </summary>
    public class ADQ_4X : ADQ_4
    {
        public enum Adq4XBoardVersion
        {
            [Description("ADQ-42")] Adq42,
            [Description("ADQ-44")] Adq44,
            [Description("ADQ-48")] Adq48,
        }

        /// <summary>
        /// The alert of a channel: none, or which of its INA226 measurements raised one.
        /// </summary>
        [Flags]
        public enum Alert { NoAlert = 0, CurrentAlert = 1, VoltageAlert = 2 }

        private readonly SimAdq4XCard _card;

        public ADQ_4X(I2CModule module, SimAdq4XCard card) : base(module, card)
        {
            _card = card;
        }

        public Adq4XBoardVersion Version =>
            _card.NumberOfChannels == 2 ? Adq4XBoardVersion.Adq42 : _card.NumberOfChannels == 4 ? Adq4XBoardVersion.Adq44 : Adq4XBoardVersion.Adq48;

        /// <summary>Reads whether the fan runs.</summary>
        public void GetFan(out GlobalEnums.RelayValue fan) => fan = _card.FanOn ? GlobalEnums.RelayValue.ON : GlobalEnums.RelayValue.OFF;

        /// <summary>Reads the card's temperature in °C.</summary>
        public void GetTemperature(out double temperature) => temperature = _card.Temperature;

        /// <summary>Reads the alert of each channel.</summary>
        public void GetAlerts(out Alert[] alerts) => alerts = Enumerable.Range(0, _card.NumberOfChannels).Select(_card.Alert).ToArray();

        /// <summary>
        /// Reads the configuration of a channel's bus voltage measurement; the alert limit is in V,
        /// or in mA or mW for a current or power alert.
        /// </summary>
        public void GetVoltageMeasurementConfig(uint channel, out INA226.AveragingMode averagingMode, out INA226.ConversionTime conversionTime,
                                                out INA226.AlertFunction alertFunction, out double alertLimit) =>
            Get(_card.VoltageMeasurements[CheckChannel(channel)], out averagingMode, out conversionTime, out alertFunction, out alertLimit);

        /// <summary>Reads the configuration of a channel's current measurement (alert limit as above).</summary>
        public void GetCurrentMeasurementConfig(uint channel, out INA226.AveragingMode averagingMode, out INA226.ConversionTime conversionTime,
                                                out INA226.AlertFunction alertFunction, out double alertLimit) =>
            Get(_card.CurrentMeasurements[CheckChannel(channel)], out averagingMode, out conversionTime, out alertFunction, out alertLimit);

        /// <summary>Writes the configuration of a channel's bus voltage measurement; a limit the chip cannot hold throws.</summary>
        public void SetVoltageMeasurementConfig(uint channel, INA226.AveragingMode averagingMode, INA226.ConversionTime conversionTime,
                                                INA226.AlertFunction alertFunction, double alertLimit) =>
            Set(_card.VoltageMeasurements[CheckChannel(channel)], averagingMode, conversionTime, alertFunction, alertLimit);

        public void SetCurrentMeasurementConfig(uint channel, INA226.AveragingMode averagingMode, INA226.ConversionTime conversionTime,
                                                INA226.AlertFunction alertFunction, double alertLimit) =>
            Set(_card.CurrentMeasurements[CheckChannel(channel)], averagingMode, conversionTime, alertFunction, alertLimit);

        private static void Get(SimInaMeasurement measurement, out INA226.AveragingMode averagingMode, out INA226.ConversionTime conversionTime,
                                out INA226.AlertFunction alertFunction, out double alertLimit)
        {
            averagingMode = measurement.AveragingMode;
            conversionTime = measurement.ConversionTime;
            alertFunction = measurement.AlertFunction;
            alertLimit = measurement.AlertLimit;
        }

        private static void Set(SimInaMeasurement measurement, INA226.AveragingMode averagingMode, INA226.ConversionTime conversionTime,
                                INA226.AlertFunction alertFunction, double alertLimit)
        {
            SimInaMeasurement.CheckAlertLimit(alertFunction, alertLimit);
            measurement.AveragingMode = averagingMode;
            measurement.ConversionTime = conversionTime;
            measurement.AlertFunction = alertFunction;
            measurement.AlertLimit = alertLimit;
        }

        public void GetChannelNumbers(out List<uint> channelNumbers)
        {
            channelNumbers = Enumerable.Range(0, _card.NumberOfChannels).Select(ch => (uint)ch).ToList();
        }

        /// <summary>
        /// Reads a calibration set from the EEPROM, one entry per channel.
        /// </summary>
        public void GetCalibrationData(out CalibrationData[] calibrationData, GlobalEnums.CalibrationId calibrationId)
        {
            calibrationData = _card.CalibrationSets[(int)calibrationId].Select(f => new CalibrationData
            {
                corrFactorDACSlope = f.DacSlope,
                corrFactorDACIntercept = f.DacIntercept,
                corrFactorINASlope = f.InaSlope,
                corrFactorINAIntercept = f.InaIntercept,
                corrFactorVoltageSlope = f.VoltageSlope,
                corrFactorVoltageIntercept = f.VoltageIntercept,
            }).ToArray();
        }

        /// <summary>
        /// Writes a calibration set to the EEPROM; the array needs at least one entry per channel.
        /// </summary>
        public void SetCalibrationData(CalibrationData[] calibrationData, GlobalEnums.CalibrationId calibrationId)
        {
            if (calibrationData == null || calibrationData.Length < _card.NumberOfChannels)
            {
                throw new ArgumentException($"Calibration data for {_card.NumberOfChannels} channels expected.", nameof(calibrationData));
            }
            for (int ch = 0; ch < _card.NumberOfChannels; ch++)
            {
                CalibrationData d = calibrationData[ch];
                _card.CalibrationSets[(int)calibrationId][ch] = new SimCalibrationFactors
                {
                    DacSlope = d.corrFactorDACSlope,
                    DacIntercept = d.corrFactorDACIntercept,
                    InaSlope = d.corrFactorINASlope,
                    InaIntercept = d.corrFactorINAIntercept,
                    VoltageSlope = d.corrFactorVoltageSlope,
                    VoltageIntercept = d.corrFactorVoltageIntercept,
                };
            }
        }

        /// <summary>
        /// Sets the DAC of a channel to a current in mA (0 switches the output off).
        /// </summary>
        public void SetOutputCurrent(uint channel, double milliAmpere)
        {
            _card.SetCurrent(CheckChannel(channel), milliAmpere);
        }

        /// <summary>
        /// Reads the current of a channel's INA226 in mA.
        /// </summary>
        public void GetINA226Current(uint channel, out double milliAmpere)
        {
            milliAmpere = _card.InaCurrent(CheckChannel(channel));
        }

        /// <summary>
        /// Reads the bus voltage of a channel's INA226 in V.
        /// </summary>
        public void GetINA226BusVoltage(uint channel, out double volt)
        {
            volt = _card.InaBusVoltage(CheckChannel(channel));
        }

        private int CheckChannel(uint channel)
        {
            if (channel >= _card.NumberOfChannels)
            {
                throw new ArgumentOutOfRangeException(nameof(channel), $"The card has {_card.NumberOfChannels} channels.");
            }
            return (int)channel;
        }
    }

    /// <summary>
    /// An ADQ-63/153 card.
    /// </summary>
    public class ADQ_63_153 : I2CDevice
    {
        /// <summary>The pull-up resistors the card can put on the I2C lines behind it.</summary>
        public enum Pullup { None, R10k, R4k7, R2k2 }

        private readonly SimAdq63Card _card;

        public ADQ_63_153(I2CModule module, SimAdq63Card card) : base(module, card)
        {
            _card = card;
        }

        /// <summary>Reads whether the bus buffer is on and which pull-ups are set.</summary>
        public void GetSettings(out bool buffer, out Pullup pullup)
        {
            buffer = _card.Buffer;
            pullup = _card.Pullup;
        }

        public void SetSettings(bool buffer, Pullup pullup)
        {
            _card.Buffer = buffer;
            _card.Pullup = pullup;
        }
    }

    /// <summary>
    /// An ADQ-SCU-PB-50 power board.
    /// </summary>
    public class ADQ_SCU_PB_50 : I2CDevice
    {
        public ADQ_SCU_PB_50(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }
    }

    /// <summary>
    /// An ADQ-61 digital input and output card.
    /// </summary>
    public class ADQ_61 : I2CDevice
    {
        private readonly SimAdq61Card _card;

        public ADQ_61(I2CModule module, SimAdq61Card card) : base(module, card)
        {
            _card = card;
        }

        public void ReadDI(out byte value) => value = _card.DigitalInput;

        public void ReadDO(out byte value) => value = _card.DigitalOutput;

        public void WriteDO(byte value) => _card.DigitalOutput = value;
    }
}
