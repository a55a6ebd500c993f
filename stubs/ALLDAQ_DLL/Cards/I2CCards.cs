// Stand-in for the vendor library's I2C card classes: each wraps a card of the simulated bench
// (see Simulation/I2CCards.cs), so what is written to it stays with the card across searches.
// The cards of the I2C board application with more to them have files of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Cards.Modules;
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
                StringProductFamily = card.ProductFamily,
                StringSerialNumber = card.SerialNumber,
            };
        }

        public I2CModule i2CModule { get; }

        public StructFactorySignature FactorySignature { get; }

        /// <summary>The card's identification as header and content pairs.</summary>
        public IEnumerable<ItemHeader> BoardInformation => new[]
        {
            new ItemHeader("Product family", FactorySignature.StringProductFamily),
            new ItemHeader("Serial number", FactorySignature.StringSerialNumber),
        };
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
        private readonly SimAdq4XCard _card;

        public ADQ_4X(I2CModule module, SimAdq4XCard card) : base(module, card)
        {
            _card = card;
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
        public ADQ_63_153(I2CModule module, SimAdq63Card card) : base(module, card)
        {
        }
    }

    /// <summary>
    /// An ADQ-SCU-BB signal conditioning base board.
    /// </summary>
    public class ADQ_SCU_BB : I2CDevice
    {
        public ADQ_SCU_BB(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }
    }

    /// <summary>
    /// An ADQ-SCU-BB-LC signal conditioning base board.
    /// </summary>
    public class ADQ_SCU_BB_LC : I2CDevice
    {
        public ADQ_SCU_BB_LC(I2CModule module, SimI2CCard card) : base(module, card)
        {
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
    /// An ADQ-SCU-PB-50 power board, revision 2.
    /// </summary>
    public class ADQ_SCU_PB_50_Rev2 : I2CDevice
    {
        public ADQ_SCU_PB_50_Rev2(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }
    }

    /// <summary>
    /// An ADQ-31-RB-X relay board.
    /// </summary>
    public class ADQ_31_RB_X : I2CDevice
    {
        public ADQ_31_RB_X(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }
    }

    /// <summary>
    /// An ADQ-61 digital input and output card.
    /// </summary>
    public class ADQ_61 : I2CDevice
    {
        public ADQ_61(I2CModule module, SimI2CCard card) : base(module, card)
        {
        }
    }
}
