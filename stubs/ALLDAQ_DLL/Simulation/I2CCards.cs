// Stand-in for the I2C cards behind the ADQ boards' I2C modules (part of the simulated bench,
// see Bench.cs). Each card keeps what is written to it and derives what is read from its state.
// An ADQ-4X card drives a current on each channel into a 10 Ω load; its DAC, its INA226 current
// and bus-voltage readback have a small fixed gain and offset error. A calibration fixture wires
// the outputs to the bench: the sum of all ADQ-4X output currents flows through a 10 Ω shunt on
// analog inputs 0 and 1 of the 8-channel AI module on the second 0x8412 board and through the
// simulated multimeter; analog input k of the 0xA354 board's first AI module sees the output
// voltage of ADQ-4X channel k.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// A simulated I2C module with the cards behind it.
    /// </summary>
    public class SimI2CModule : SimModule
    {
        public SimI2CModule(SimBoard board) : base(board, SimCodes.ModuleI2C, SimCodes.ClockNone, 0.0, 0)
        {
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

        private readonly double[] _setCurrents;

        public SimAdq4XCard(string serialNumber, int numberOfChannels) : base("ADQ-4" + numberOfChannels, serialNumber)
        {
            _setCurrents = new double[numberOfChannels];
            CalibrationSets = new SimCalibrationFactors[NumberOfCalibrationSets][];
            for (int set = 0; set < NumberOfCalibrationSets; set++)
            {
                CalibrationSets[set] = Enumerable.Repeat(SimCalibrationFactors.Neutral, numberOfChannels).ToArray();
            }
        }

        public int NumberOfChannels => _setCurrents.Length;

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
    /// A simulated ADQ-63/153 card.
    /// </summary>
    public class SimAdq63Card : SimI2CCard
    {
        public SimAdq63Card(string serialNumber) : base("ADQ-63/153", serialNumber)
        {
        }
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
}
