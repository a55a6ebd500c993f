/*
 * Base for modules with a sample clock. After Module copies the general info, it derives the
 * highest clock frequency and reads the hardware trigger capabilities from the driver.
 */
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class ContinuousModule : Module
    {
        public ContinuousModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            SetMaxFrequency(moduleInfo.ClockBaseFrequencyHz, moduleInfo.ClockMinimumDivider);
            GetHardwareTriggerInfo(board.BoardIndex, moduleIndex);
        }

        public double ClockMaxFrequencyHz { get; private set; }
        public uint TriggerStartSource { get; private set; }
        public uint TriggerStopSource { get; private set; }
        public bool SupportsChannelListPerTrigger { get; private set; }
        public bool SupportsHardwareTrigger { get; private set; }

        /// <summary>
        /// Divides the base frequency by the smallest divider, so 20 MHz over 2 gives 10 MHz; a
        /// divider of 0 gives 0.0 instead of infinity.
        /// </summary>
        private void SetMaxFrequency(double clockBaseFrequency, uint clockMinimumDivider)
        {
            ClockMaxFrequencyHz = clockMinimumDivider > 0 ? clockBaseFrequency / clockMinimumDivider : 0.0;
        }

        /// <summary>
        /// If the driver call fails, all trigger properties keep their defaults of 0 and false.
        /// SupportsHardwareTrigger is true when a start or stop source is reported or when channel
        /// lists per trigger are supported.
        /// </summary>
        private void GetHardwareTriggerInfo(uint boardIndex, uint moduleIndex)
        {
            ADQHWTriggerInfo hwTriggerInfo = new ADQHWTriggerInfo(0xB0000u);
            if (AdqDriver.adqGetHWTriggerInfo(boardIndex, moduleIndex, ref hwTriggerInfo) == AdqStatus.ADQ_STATUS_OK)
            {
                TriggerStartSource = hwTriggerInfo.HWTriggerStartSource;
                TriggerStopSource = hwTriggerInfo.HWTriggerStopSource;
                SupportsChannelListPerTrigger = hwTriggerInfo.SupportsChannelListPerTrigger;
                SupportsHardwareTrigger = TriggerStartSource > 0 || TriggerStopSource > 0 || SupportsChannelListPerTrigger;
            }
        }
    }
}
