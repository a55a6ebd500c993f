/*
 * Keeps the adjustment values of one analog input channel as a list of AdjRange objects, one per
 * range, and hands each call to the AdjRange at a range index. The list position of a range equals
 * its RangeIndex, so the uint indexes are cast to int and used directly. An index at or beyond the
 * number of ranges makes the list indexer throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    /// <summary>
    /// The adjustment values of one analog input channel, one AdjRange per range.
    /// </summary>
    public class AiAdjChannel
    {
        /// <summary>
        /// Filled only in the constructor, in ascending range order, so entry i holds range i.
        /// </summary>
        private readonly List<AdjRange> _adjRanges = new List<AdjRange>();

        public AiAdjChannel(uint channelIndex, uint numberOfRanges)
        {
            ChannelIndex = channelIndex;
            // With numberOfRanges 3 this creates ranges 0, 1 and 2, each carrying this channel's
            // index; with 0 the list stays empty and every indexed call throws.
            for (uint rangeIndex = 0; rangeIndex < numberOfRanges; rangeIndex++)
            {
                _adjRanges.Add(new AdjRange(channelIndex, rangeIndex));
            }
        }

        public uint ChannelIndex { get; }

        internal void SetAcquiredValuesToUnadjusted(uint moduleIndex, uint channelIndex, uint selectedRangeIndex)
        {
            // Only the selected range is reset; the other ranges keep their acquisition values.
            _adjRanges[(int)selectedRangeIndex].SetAoAcquiredValuesToUnadjusted(moduleIndex, selectedRangeIndex);
        }

        internal void SetAiAdjustmentValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType[] adjValueTypes, uint selectedRangeIndex)
        {
            // The range is taken from the data, not from the selection, so values for any range
            // are stored; the AdjRange announces them only when that range is the selected one.
            _adjRanges[(int)adjustmentIoData.RangeIndex].SetAdjustmentValues(adjustmentIoData, adjValueTypes, selectedRangeIndex);
        }

        internal void ReloadAiAdjustmentValues(AdjustmentValueType[] adjValueTypes, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _adjRanges[(int)rangeIndex].ReloadAoAdjustmentValues(adjValueTypes, moduleIndex, rangeIndex);
        }

        internal AdjustmentIoData GetAiAdjustmentValues(AdjustmentValueType adjValueType, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            return _adjRanges[(int)rangeIndex].GetAoAdjustmentValues(adjValueType, moduleIndex, rangeIndex);
        }

        internal void ReloadOriginalEepromValuesToAcquisition(uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _adjRanges[(int)rangeIndex].ReloadAoOriginalEepromValuesToAcquisition(moduleIndex, rangeIndex);
        }

        internal void UpdateAcquiredValues(AcquiredValuesDTO acquiredValues, uint selectedRangeIndex)
        {
            // Measured results always go to the selected range.
            _adjRanges[(int)selectedRangeIndex].UpdateAcquiredValues(acquiredValues);
        }

        /// <summary>
        /// Names this channel and its ranges whose driver values are not saved to the EEPROM.
        /// </summary>
        internal string GetDriverAdjustmentValuesChangedText(int stringIndent)
        {
            string rangesText = string.Empty;
            foreach (AdjRange adjRange in _adjRanges)
            {
                // Ranges are indented one level deeper than the channel line.
                rangesText += adjRange.GetDriverAdjustmentValuesChangedText(stringIndent + 1);
            }
            // A channel without unsaved ranges adds no line at all, so its header never appears
            // alone.
            if (string.IsNullOrEmpty(rangesText))
            {
                return string.Empty;
            }
            // For channel 2 with range 1 unsaved, this gives a "- Channel 2" line followed by the
            // "- Range 1" line indented one level further.
            return new string(' ', stringIndent * AdqCommon.IndentChars) + $"- Channel {ChannelIndex}" + Environment.NewLine + rangesText;
        }
    }
}
