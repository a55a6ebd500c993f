namespace AIReadBuffer.CYNOTEC
{
    /// <summary>
    /// A channel setting used in acquisition.
    /// </summary>
    public class ChannelSetting
    {
        /// <summary>
        /// Initializes instance of the ChannelSetting class
        /// </summary>
        /// <param name="channelIndex">Index of the channel</param>
        /// <param name="range">Range of the channel</param>
        public ChannelSetting(uint channelIndex, AnalogRange range)
        {
            // ChannelIndex indexes the module's channel list, so it must stay below
            // NumberOfChannels. Nothing checks the range against the channel.
            ChannelIndex = channelIndex;
            Range = range;
        }
        
        /// <summary>
        /// Gets the channel index
        /// </summary>
        public uint ChannelIndex { get; }


        /// <summary>
        /// Gets the range 
        /// </summary>
        public AnalogRange Range { get; }
    }
}
