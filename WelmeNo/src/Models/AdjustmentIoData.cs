/*
 * Carries one module, channel and range address plus its digital adjustment values between the
 * module's value slots and the driver requests.
 */
namespace WelmeNo.Models
{
    public class AdjustmentIoData
    {
        /// <summary>
        /// Created with each instance and updated in place by driver reads.
        /// </summary>
        public DigitalAdjValues DigitalAdjValues = new DigitalAdjValues();

        public AdjustmentIoData(uint moduleIndex)
        {
            ModuleIndex = moduleIndex;
        }

        public AdjustmentIoData(uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            ModuleIndex = moduleIndex;
            ChannelIndex = channelIndex;
            RangeIndex = rangeIndex;
        }

        public uint ModuleIndex { get; set; }
        public uint ChannelIndex { get; set; }
        public uint RangeIndex { get; set; }

        /// <summary>
        /// Delegates to DigitalAdjValues and leaves the indexes unchanged.
        /// </summary>
        public void SetToUnadjusted()
        {
            DigitalAdjValues.SetToUnadjusted();
        }

        public void SetDigitalAdjValues(DigitalAdjValues digitalValues)
        {
            DigitalAdjValues.SetValues(digitalValues);
        }
    }
}
