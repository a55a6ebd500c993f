// Stand-in for the adjustment (calibration) storage of the ADQ boards' analog modules (part of the
// simulated bench, see Bench.cs). Each analog module holds a factory set and four user sets; each
// set holds, per channel and range, two nominal/actual pairs of digital values, once as the
// driver's copy and once as the EEPROM's. The module uses the driver copy of the selected set: a
// digital value x becomes f(x), the line through f(Actual1) = Nominal1 and f(Actual2) = Nominal2.
// Equal actual values give only the first pair's offset, so the unadjusted channel (all four
// values 0, as the programs write it) maps every value to itself; all sets start unadjusted.
using System;

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// The adjustment of one channel in one range: two nominal/actual pairs of digital values.
    /// </summary>
    public struct SimChannelAdjustment
    {
        public uint Nominal1, Actual1, Nominal2, Actual2;

        /// <summary>
        /// Maps a value with the line through both pairs; with equal actual values, only the first
        /// pair's offset is applied.
        /// </summary>
        public double Apply(double value)
        {
            if (Actual1 == Actual2) return value + ((double)Nominal1 - Actual1);
            return Nominal1 + (value - Actual1) * ((double)Nominal2 - Nominal1) / ((double)Actual2 - Actual1);
        }
    }

    /// <summary>
    /// The adjustment sets of an analog module, their selection and the set used at boot.
    /// </summary>
    public class SimAdjustmentStorage
    {
        public const uint NumberOfUserSets = 4;

        private readonly SimChannelAdjustment[][,] _driver;
        private readonly SimChannelAdjustment[][,] _eeprom;

        public SimAdjustmentStorage(uint numberOfChannels, SimRange[] ranges)
        {
            NumberOfChannels = numberOfChannels;
            NumberOfRanges = (uint)ranges.Length;
            _driver = CreateSets();
            _eeprom = CreateSets();
        }

        public uint NumberOfChannels { get; }
        public uint NumberOfRanges { get; }

        /// <summary>The set selected when the board boots: the driver's copy, saved to the EEPROM with the sets.</summary>
        public uint BootId { get; private set; } = SimCodes.AdjustmentFactory;

        private uint _eepromBootId = SimCodes.AdjustmentFactory;

        /// <summary>The set the module uses now.</summary>
        public uint SelectedId { get; private set; } = SimCodes.AdjustmentFactory;

        public static bool IsValidId(uint id) =>
            id >= SimCodes.AdjustmentFactory && id <= SimCodes.AdjustmentFactory + NumberOfUserSets;

        public bool IsValid(uint channel, uint range) => channel < NumberOfChannels && range < NumberOfRanges;

        private SimChannelAdjustment[][,] CreateSets()
        {
            SimChannelAdjustment[][,] sets = new SimChannelAdjustment[NumberOfUserSets + 1][,];
            for (int set = 0; set < sets.Length; set++)
            {
                // A new array holds unadjusted (all 0) adjustments.
                sets[set] = new SimChannelAdjustment[NumberOfChannels, NumberOfRanges];
            }
            return sets;
        }

        private int SelectedSet => (int)(SelectedId - SimCodes.AdjustmentFactory);

        public uint Select(uint id)
        {
            if (!IsValidId(id)) return SimErrors.InvalidParameter;
            SelectedId = id;
            return SimErrors.Ok;
        }

        public uint SetBootId(uint id)
        {
            if (!IsValidId(id)) return SimErrors.InvalidParameter;
            BootId = id;
            return SimErrors.Ok;
        }

        /// <summary>The driver copy of a channel's adjustment in the selected set.</summary>
        public SimChannelAdjustment Get(uint channel, uint range) => _driver[SelectedSet][channel, range];

        /// <summary>Sets the driver copy of a channel's adjustment in the selected set.</summary>
        public void Set(uint channel, uint range, SimChannelAdjustment adjustment) => _driver[SelectedSet][channel, range] = adjustment;

        public void ReloadFromEeprom()
        {
            Copy(_eeprom, _driver);
            BootId = _eepromBootId;
        }

        public void SaveToEeprom()
        {
            Copy(_driver, _eeprom);
            _eepromBootId = BootId;
        }

        private static void Copy(SimChannelAdjustment[][,] from, SimChannelAdjustment[][,] to)
        {
            for (int set = 0; set < from.Length; set++)
            {
                Array.Copy(from[set], to[set], from[set].Length);
            }
        }

        /// <summary>
        /// Maps a digital value of a channel and range with the selected set's driver copy,
        /// rounded and clipped to the range.
        /// </summary>
        public uint Apply(uint channel, uint rangeIndex, double value, SimRange range)
        {
            double mapped = Math.Round(Get(channel, rangeIndex).Apply(value));
            return (uint)Math.Max(range.DigitalMin, Math.Min(range.DigitalMax, mapped));
        }
    }
}
