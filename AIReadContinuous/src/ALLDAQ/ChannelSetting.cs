/*
 * Pairs a hardware channel number with the input range chosen for it, one entry per selected
 * channel.
 */
namespace AIReadContinuous.ALLDAQ
{
    public class ChannelSetting
    {
        public ChannelSetting(uint channelIndex, AnalogRange range)
        {
            ChannelIndex = channelIndex;
            Range = range;
        }

        public uint ChannelIndex { get; }
        public AnalogRange Range { get; }
    }
}
