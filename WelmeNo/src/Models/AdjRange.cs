using System;
using GalaSoft.MvvmLight.Messaging;
using WelmeNo.Messages;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    /// <summary>
    /// The adjustment values of one range of a channel: the acquired values of a running
    /// adjustment, the values in the driver and in the EEPROM, and the original values read when
    /// the module was set up. Changes of the shown range are sent as messages to the adjustment
    /// view models. Output modules have one entry per range on channel 0.
    /// </summary>
    public class AdjRange
    {
        private readonly AdjustmentAquisitionValues _acquisitionValues = new AdjustmentAquisitionValues();
        private readonly DigitalAdjValues _driverValues = new DigitalAdjValues();
        private readonly DigitalAdjValues _eepromValues = new DigitalAdjValues();
        private readonly DigitalAdjValues _originalValues = new DigitalAdjValues();

        public AdjRange(uint rangeIndex) : this(0, rangeIndex)
        {
        }

        public AdjRange(uint channelIndex, uint rangeIndex)
        {
            ChannelIndex = channelIndex;
            RangeIndex = rangeIndex;
        }

        public uint ChannelIndex { get; }
        public uint RangeIndex { get; }

        private DigitalAdjValues GetValues(AdjustmentValueType adjValueType)
        {
            switch (adjValueType)
            {
                case AdjustmentValueType.Acquisition:
                    return _acquisitionValues;
                case AdjustmentValueType.Driver:
                    return _driverValues;
                case AdjustmentValueType.Eeprom:
                    return _eepromValues;
                default:
                    return _originalValues;
            }
        }

        /// <summary>
        /// Stores the values under each given type; the shown range is announced.
        /// </summary>
        internal void SetAdjustmentValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType[] adjValueTypes, uint selectedRangeIndex)
        {
            foreach (AdjustmentValueType adjValueType in adjValueTypes)
            {
                if (adjValueType == AdjustmentValueType.Acquisition)
                {
                    // The acquisition values clear their measured results as well.
                    _acquisitionValues.SetValues(adjustmentIoData.DigitalAdjValues);
                }
                else
                {
                    GetValues(adjValueType).SetValues(adjustmentIoData.DigitalAdjValues);
                }

                if (RangeIndex == selectedRangeIndex)
                {
                    SendAdjustmentData(adjValueType, adjustmentIoData.ModuleIndex);
                }
            }
        }

        internal void SetAoAcquiredValuesToUnadjusted(uint moduleIndex, uint selectedRangeIndex)
        {
            _acquisitionValues.SetToUnadjusted();
            if (RangeIndex == selectedRangeIndex)
            {
                SendAdjustmentData(AdjustmentValueType.Acquisition, moduleIndex);
            }
        }

        /// <summary>
        /// Announces the stored values of each given type again.
        /// </summary>
        internal void ReloadAoAdjustmentValues(AdjustmentValueType[] adjValueTypes, uint moduleIndex, uint rangeIndex)
        {
            foreach (AdjustmentValueType adjValueType in adjValueTypes)
            {
                SendAdjustmentData(adjValueType, moduleIndex);
            }
        }

        internal AdjustmentIoData GetAoAdjustmentValues(AdjustmentValueType adjValueType, uint moduleIndex, uint rangeIndex)
        {
            AdjustmentIoData adjustmentIoData = new AdjustmentIoData(moduleIndex, ChannelIndex, RangeIndex);
            adjustmentIoData.SetDigitalAdjValues(GetValues(adjValueType));
            return adjustmentIoData;
        }

        /// <summary>
        /// Starts the acquisition again from the values the module had when it was set up.
        /// </summary>
        internal void ReloadAoOriginalEepromValuesToAcquisition(uint moduleIndex, uint rangeIndex)
        {
            _acquisitionValues.SetValues(_originalValues);
            SendAdjustmentData(AdjustmentValueType.Acquisition, moduleIndex);
        }

        internal void UpdateAcquiredValues(AcquiredValuesDTO acquiredValues)
        {
            _acquisitionValues.UpdateAcquiredValues(acquiredValues);
            Messenger.Default.Send(new AcquiredValuesUpdatedMessage(acquiredValues));
        }

        /// <summary>
        /// Names this range when its driver values differ from the EEPROM, that is, when they are
        /// not saved; otherwise returns an empty string.
        /// </summary>
        internal string GetDriverAdjustmentValuesChangedText(int stringIndent)
        {
            bool unchanged = _driverValues.Nominal1 == _eepromValues.Nominal1 && _driverValues.Actual1 == _eepromValues.Actual1 &&
                             _driverValues.Nominal2 == _eepromValues.Nominal2 && _driverValues.Actual2 == _eepromValues.Actual2;
            return unchanged ? string.Empty : new string(' ', stringIndent * AdqCommon.IndentChars) + $"- Range {RangeIndex}" + Environment.NewLine;
        }

        private void SendAdjustmentData(AdjustmentValueType adjValueType, uint moduleIndex)
        {
            Messenger.Default.Send(new AdjustmentDataUpdatedMessage(GetAoAdjustmentValues(adjValueType, moduleIndex, RangeIndex), adjValueType));
        }
    }
}
