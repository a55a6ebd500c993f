/*
 * Describes a counter module. The base classes copy the general module info and derive clock and
 * trigger data, then this constructor adds the counter-specific fields from the counter info
 * structure. It computes the largest counter value from the bit width, maps the clock-source mask
 * to display items, and asks the driver once for a maximum sample frequency.
 */
using WelmeNo.Utility;
using System.Collections.Generic;
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class CntrModule : ContinuousModule
    {
        public List<double> MaximumSampleFrequencies { get; } = new List<double>();

        public CntrModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQCNTRModuleInfo cntrModuleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            CounterType = cntrModuleInfo.CounterType;
            WidthBits = cntrModuleInfo.WidthBits;
            // For example, 32 bits gives 4294967295. The shift count is masked to 6 bits, so a
            // width of 64 takes the largest count directly.
            MaxValue = cntrModuleInfo.WidthBits >= 64 ? ulong.MaxValue : (1ul << (int)cntrModuleInfo.WidthBits) - 1ul;
            ClockSources = cntrModuleInfo.ClockSources;
            ClockSourceItems = AdqCommon.GetClockSourceItems(cntrModuleInfo.ClockSources);
            InitMaximumSampleFrequencies();
        }

        /// <summary>
        /// The list gets one entry if the driver reports OK and stays empty otherwise, so callers
        /// must handle an empty list.
        /// </summary>
        private void InitMaximumSampleFrequencies()
        {
            double frequency;
            if (AdqDriver.adqGetMaximumSampleFrequency(_boardIndex, _moduleIndex, 1u, out frequency) == AdqStatus.ADQ_STATUS_OK)
            {
                MaximumSampleFrequencies.Add(frequency);
            }
        }

        public uint CounterType { get; }
        public uint WidthBits { get; }
        public uint ClockSources { get; }
        public Dictionary<uint, string> ClockSourceItems { get; }
        public ulong MaxValue { get; }
    }
}
