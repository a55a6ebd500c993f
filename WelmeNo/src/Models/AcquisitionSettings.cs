/*
 * Groups the module, range, driver channel list and selected channel indexes that the Acquisition
 * constructor reads. It keeps the references it receives, so the list and array are shared with
 * the caller and not copied. No setters exist, but the list itself can still be changed through
 * the reference.
 */
using WelmeNo.Utility;
using System.Collections.Generic;

namespace WelmeNo.Models
{
    public class AcquisitionSettings
    {
        private readonly AiModule _aiModule;
        private readonly AnalogModuleRange _analogRange;
        private readonly ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIChannel[] _adqAiChannelList;
        private readonly List<uint> _channelIndexes;

        public AcquisitionSettings(AiModule aiModule,
                                   AnalogModuleRange analogRange,
                                   ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIChannel[] adqAiChannelList,
                                   List<uint> chIndexes)
        {
            _aiModule = aiModule;
            _analogRange = analogRange;
            _adqAiChannelList = adqAiChannelList;
            _channelIndexes = chIndexes;
        }
        public AiModule AiModule => _aiModule;
        public AnalogModuleRange AnalogRange => _analogRange;
        public ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIChannel[] AdqAiChannelList => _adqAiChannelList;
        public List<uint> ChannelIndexes => _channelIndexes; 
    }
}
