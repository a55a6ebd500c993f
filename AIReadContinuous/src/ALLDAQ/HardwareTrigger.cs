/*
 * Describes the start and stop triggers a module supports and holds the edge and rearm settings to
 * enable on it. The capability values are copied from the driver at construction, the edge and
 * option properties read and write a single driver enable record, and EnableHardwareTrigger sends
 * that record with a timeout before a read starts.
 */
namespace AIReadContinuous.ALLDAQ
{
    using AIReadContinuous.Utility;
    using ALLDAQ_DLL.Devices.Boards.AdqDriver;
    using System;

    public class HardwareTrigger
    {
        private readonly uint _boardIndex;
        private readonly uint _moduleIndex;

        /// <summary>
        /// The record passed by reference to adqEnableHWTrigger; every edge and option property
        /// reads and writes it directly.
        /// </summary>
        private ADQHWTriggerEnable _hardwareTriggerEnable =
            new ADQHWTriggerEnable(0xC0000u);

        public HardwareTrigger(uint boardIndex, uint moduleIndex, ref ADQHWTriggerInfo hwTriggerInfo)
        {
            _boardIndex = boardIndex;
            _moduleIndex = moduleIndex;
            TriggerStartSource = hwTriggerInfo.HWTriggerStartSource;
            TriggerStopSource = hwTriggerInfo.HWTriggerStopSource;
            SupportsChannelListPerTrigger = hwTriggerInfo.SupportsChannelListPerTrigger;
            // Starts at the shared default, but it only applies when UseTriggerTimeout is set and
            // a start edge is enabled.
            TriggerTimeoutMilliseconds = AdqCommon.DefaultTriggerTimeout;
            TriggerDescription = AdqCommon.GetTriggerDescription(ref hwTriggerInfo);
        }

        public string TriggerDescription { get; }
        public uint TriggerStartSource { get; }
        public uint TriggerStopSource { get; }
        public bool SupportsChannelListPerTrigger { get; }

        public uint TriggerStartRisingEdges
        {
            get => _hardwareTriggerEnable.HWTriggerStartRisingEdge;
            set => _hardwareTriggerEnable.HWTriggerStartRisingEdge = value;
        }

        public uint TriggerStartFallingEdges
        {
            get => _hardwareTriggerEnable.HWTriggerStartFallingEdge;
            set => _hardwareTriggerEnable.HWTriggerStartFallingEdge = value;
        }

        public uint TriggerStopRisingEdges
        {
            get => _hardwareTriggerEnable.HWTriggerStopRisingEdge;
            set => _hardwareTriggerEnable.HWTriggerStopRisingEdge = value;
        }

        public uint TriggerStopFallingEdges
        {
            get => _hardwareTriggerEnable.HWTriggerStopFallingEdge;
            set => _hardwareTriggerEnable.HWTriggerStopFallingEdge = value;
        }

        public bool ChannelListPerTrigger
        {
            get => _hardwareTriggerEnable.ChannelListPerTrigger;
            set => _hardwareTriggerEnable.ChannelListPerTrigger = value;
        }

        public bool TriggerAutomaticRearm
        {
            get => _hardwareTriggerEnable.AutomaticRearm;
            set => _hardwareTriggerEnable.AutomaticRearm = value;
        }

        public bool UseTriggerTimeout { get; set; }
        public uint TriggerTimeoutMilliseconds { get; set; }
        /// <summary>
        /// True when any start edge is set, the same test that GetTimeoutValue uses.
        /// </summary>
        public bool StartTriggerEnabled => (_hardwareTriggerEnable.HWTriggerStartRisingEdge > 0) || (_hardwareTriggerEnable.HWTriggerStartFallingEdge > 0);

        /// <summary>
        /// A driver error throws, so the method returns true whenever it returns.
        /// </summary>
        public bool EnableHardwareTrigger()
        {
            var timeout = GetTimeoutValue();
            var adqError = AdqDriver.adqEnableHWTrigger(_boardIndex, _moduleIndex, ref _hardwareTriggerEnable, true, timeout);
            if (adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                throw new ApplicationException(string.Format("Function adqEnableHWTrigger returned Error number: 0x{0:X}", adqError));
            }

            return (adqError == ADQ_CONSTANTS.ADQ_EOK);
        }

        /// <summary>
        /// Without a start edge the timeout is 0. With one, it is TriggerTimeoutMilliseconds when
        /// UseTriggerTimeout is set, otherwise the largest uint value, 4294967295.
        /// </summary>
        private uint GetTimeoutValue()
        {
            uint timeout = 0;
            if ((_hardwareTriggerEnable.HWTriggerStartRisingEdge > 0) || (_hardwareTriggerEnable.HWTriggerStartFallingEdge > 0))
            {
                timeout = UseTriggerTimeout ? TriggerTimeoutMilliseconds : unchecked((uint)-1);
            }

            return timeout;
        }
    }
}
