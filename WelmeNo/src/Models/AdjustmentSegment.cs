/*
 * Keeps the per-channel adjustment state for one named adjustment (a key and name pair) as a list
 * of AiAdjChannel objects, one per channel, built once in the constructor. Most internal methods
 * pass a request by channel index to the matching AiAdjChannel. UpdateAcquiredValues turns
 * measured channel averages and RMSDs into AcquiredValuesDTO records and pushes them into each
 * selected channel; for offset methods it also derives a record for the other adjustment part.
 * Range, ChannelIndexes, ChannelAverages and ChannelRmsds must be set before UpdateAcquiredValues,
 * with averages and RMSDs in the same order as ChannelIndexes.
 */
using System;
using System.Collections.Generic;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    public class AdjustmentSegment
    {
        /// <summary>
        /// Fixed at construction; GetDriverAdjustmentValuesChangedText walks exactly this many
        /// channels.
        /// </summary>
        private readonly uint _numberOfChannels;

        /// <summary>
        /// Entry i is the channel created with index i, so casting a channel index to int selects
        /// it directly; an index at or above the channel count throws ArgumentOutOfRangeException.
        /// </summary>
        private List<AiAdjChannel> _adjChannels;

        #region Construction

        public AdjustmentSegment(KeyValuePair<uint, string> adjustment, uint numberOfChannels, uint numberOfRanges)
        {
            Adjustment = adjustment;
            _numberOfChannels = numberOfChannels;
            InitAdjChannels(numberOfChannels, numberOfRanges);
        }

        #endregion Construction

        #region Properties

        public KeyValuePair<uint, string> Adjustment { get; }
        public AnalogModuleRange Range { get; set; }
        public List<uint> ChannelIndexes { get; set; }
        public uint[] ChannelAverages { get; set; }
        public ulong[] ChannelRmsds { get; set; }
        public bool EepromValuesInitialized { get; internal set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The list is built only while it is null, and the constructor is the only caller, so it
        /// is filled once; zero channels gives an empty list.
        /// </summary>
        private void InitAdjChannels(uint numberOfChannels, uint numberOfRanges)
        {
            if (_adjChannels == null)
            {
                _adjChannels = new List<AiAdjChannel>();
                for (uint channelIndex = 0; channelIndex < numberOfChannels; channelIndex++)
                {
                    _adjChannels.Add(new AiAdjChannel(channelIndex, numberOfRanges));
                }
            }
        }

        internal void SetAcquiredValuesToUnadjusted(uint moduleIndex, uint channelIndex, uint selectedRangeIndex)
        {
            _adjChannels[(int)channelIndex].SetAcquiredValuesToUnadjusted(moduleIndex, channelIndex, selectedRangeIndex);
        }

        internal void SetAiAdjustmentValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType[] adjValueTypes, uint selectedRangeIndex)
        {
            _adjChannels[(int)adjustmentIoData.ChannelIndex].SetAiAdjustmentValues(adjustmentIoData, adjValueTypes, selectedRangeIndex);
        }

        internal void ReloadAiAdjustmentValues(AdjustmentValueType[] adjValueTypes, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _adjChannels[(int)channelIndex].ReloadAiAdjustmentValues(adjValueTypes, moduleIndex, channelIndex, rangeIndex);
        }

        internal AdjustmentIoData GetAiAdjustmentValues(AdjustmentValueType adjValueType, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            return _adjChannels[(int)channelIndex].GetAiAdjustmentValues(adjValueType, moduleIndex, channelIndex, rangeIndex);
        }

        internal void ReloadOriginalEepromValuesToAcquisition(uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _adjChannels[(int)channelIndex].ReloadOriginalEepromValuesToAcquisition(moduleIndex, channelIndex, rangeIndex);
        }

        internal void UpdateAcquiredValues(AdjustmentMethod adjMethod, AdjustmentPart adjustmentPart, uint moduleIndex,
            uint nominalDigitalCurrentPoint, uint nominalDigitalOtherPoint, uint selectedRangeIndex)
        {
            // One DTO instance serves every channel and both parts; its fields are overwritten
            // before each call to AiAdjChannel.UpdateAcquiredValues.
            var acquiredValuesDto = new AcquiredValuesDTO { ModuleIndex = moduleIndex, RangeIndex = selectedRangeIndex };

            AiAdjChannel aiAdjChannel;
            uint actualDigital;
            // Position in ChannelAverages and ChannelRmsds, which advances in step with
            // ChannelIndexes; it is not the channel number.
            int index = 0;
            foreach (var channelIndex in ChannelIndexes)
            {
                acquiredValuesDto.ChannelIndex = channelIndex;
                aiAdjChannel = _adjChannels[(int)channelIndex];

                acquiredValuesDto.AdjustmentPart = adjustmentPart;
                acquiredValuesDto.NominalDigital = nominalDigitalCurrentPoint;
                acquiredValuesDto.NominalPhysical = Range.DigitalToPhysical(nominalDigitalCurrentPoint);
                actualDigital = ChannelAverages[index];
                acquiredValuesDto.ActualDigital = actualDigital;
                acquiredValuesDto.ActualPhysical = Range.DigitalToPhysical(actualDigital);
                // Unsigned subtraction wraps and the cast restores the sign in the default
                // unchecked context: actual 32700 and nominal 32768 give -68.
                int difference = (int)(actualDigital - nominalDigitalCurrentPoint);
                acquiredValuesDto.DeviationDigital = difference;
                acquiredValuesDto.DeviationPhysical = acquiredValuesDto.ActualPhysical - acquiredValuesDto.NominalPhysical;
                // Deviation as a share of the whole digital span: a difference of -68 over a
                // DigitalRange of 65536 gives about -0.104 percent.
                acquiredValuesDto.DeviationPercent = difference * 100.0 / Range.DigitalRange;
                // The ulong RMSD is narrowed to uint for the record.
                acquiredValuesDto.Rmsd = (uint)ChannelRmsds[index];
                aiAdjChannel.UpdateAcquiredValues(acquiredValuesDto, selectedRangeIndex);

                // For the offset methods the same digital offset is carried over to the other
                // point, so both parts see the deviation measured at the current point.
                if (adjMethod != AdjustmentMethod.TwoPoints)
                {
                    // The part that was not measured: UpperOffset pairs with Lower, every other
                    // non-two-point method with Upper.
                    acquiredValuesDto.AdjustmentPart = GetOtherAdjustmentPart(adjMethod);
                    acquiredValuesDto.NominalDigital = nominalDigitalOtherPoint;
                    acquiredValuesDto.NominalPhysical = Range.DigitalToPhysical(nominalDigitalOtherPoint);
                    // Remember the proper actual relation to the other point.
                    acquiredValuesDto.ActualDigital = CalculateActualDigitalValueWithinRangeLimits(
                        nominalDigitalOtherPoint, difference, Range.DigitalMin, Range.DigitalMax);
                    // After clamping, ActualDigital minus NominalDigital can be smaller than
                    // DeviationDigital, which keeps the unclamped current-point difference; only
                    // DeviationPhysical is recomputed from the clamped value.
                    acquiredValuesDto.ActualPhysical = Range.DigitalToPhysical(acquiredValuesDto.ActualDigital);
                    acquiredValuesDto.DeviationPhysical = acquiredValuesDto.ActualPhysical - acquiredValuesDto.NominalPhysical;

                    aiAdjChannel.UpdateAcquiredValues(acquiredValuesDto, selectedRangeIndex);
                }
                index++;
            }
        }
        
        /// <summary>
        /// The uint plus int sum is computed as long, so a negative result does not wrap before
        /// clamping: other point 100 with difference -150 gives -50, which returns DigitalMin when
        /// that is 0.
        /// </summary>
        private uint CalculateActualDigitalValueWithinRangeLimits(uint nominalDigitalOtherPoint, int difference, uint rangeDigitalMin, uint rangeDigitalMax)
        {
            long actualDigital = nominalDigitalOtherPoint + difference;
            if (actualDigital < rangeDigitalMin)
            {
                return rangeDigitalMin;
            }
            if (actualDigital > rangeDigitalMax)
            {
                return rangeDigitalMax;
            }
            return (uint)actualDigital;
        }

        /// <summary>
        /// Any method other than UpperOffset, including LowerOffset, yields Upper.
        /// </summary>
        private AdjustmentPart GetOtherAdjustmentPart(AdjustmentMethod adjMethod)
        {
            return (adjMethod == AdjustmentMethod.UpperOffset) ? AdjustmentPart.Lower : AdjustmentPart.Upper;
        }

        /// <summary>
        /// Returns an empty string when no channel reports a change; otherwise a module heading
        /// indented by stringIndent times AdqCommon.IndentChars spaces, followed by the channel
        /// texts one indent level deeper.
        /// </summary>
        internal string GetDriverAdjustmentValuesChangedText(int stringIndent, uint moduleIndex)
        {
            string text = string.Empty;

            string allAdjChannelsText = string.Empty;

            for (uint channelIndex = 0; channelIndex < _numberOfChannels; channelIndex++)
            {
                AiAdjChannel aiAdjChannel = _adjChannels[(int)channelIndex];
                allAdjChannelsText += aiAdjChannel.GetDriverAdjustmentValuesChangedText(stringIndent + 1);
            }

            if (!string.IsNullOrEmpty(allAdjChannelsText))
            {
                text = new string(' ', stringIndent * AdqCommon.IndentChars) + $"- Module {moduleIndex}" + Environment.NewLine +
                    allAdjChannelsText;
            }
            return text;
        }
        #endregion Methods
    }
}
