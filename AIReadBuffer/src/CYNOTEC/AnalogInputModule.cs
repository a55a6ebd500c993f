using System;
using ALLDAQ_DLL.Devices.Boards;
using AIReadBuffer.Utility;
using AdqDriver = ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace AIReadBuffer.CYNOTEC
{
    /// <summary>
    /// ADQ analog input module
    /// </summary>
    public class AnalogInputModule
    {
        /// <summary>
        /// Initializes an instance of the <see cref="AnalogInputModule"/> class
        /// </summary>
        /// <param name="boardName"> Name of the board </param>
        /// <param name="generalInfo"> Generic module info struct </param>
        /// <param name="aiModuleInfo"> ADQ analog input module information </param>
        public AnalogInputModule(string boardName,
                                 uint boardIndex,
                                 uint moduleIndex,
                                 ref AdqDriver.ADQGeneralModuleInfo generalInfo, 
                                 ref AdqDriver.ADQAIModuleInfo aiModuleInfo)
        {
            ModelName = AdqCommon.GetModelName(boardName);
            BoardIndex = boardIndex;
            ModuleIndex = moduleIndex;
            NumberOfChannels = aiModuleInfo.NumberOfChannels;
            NumberOfRanges = aiModuleInfo.NumberOfRanges;
            // Example: a 80e6 Hz clock base with minimum divider 4 gives 20e6 Hz. ModuleLocator
            // only asserts in debug builds that the divider is non-zero.
            MaxFrequencyHz = generalInfo.ClockBaseFrequencyHz / generalInfo.ClockMinimumDivider;
            // Until the user enters a value, the desired frequency is the maximum.
            DesiredSampleFrequency = MaxFrequencyHz;
            
            // Must run after the fields above are set, because it reads all of them.
            BuildModuleName();
            // One fixed entry per hardware channel, indexed by channel index. The driver always
            // receives the whole array.
            _channelList = new AdqDriver.ADQAIChannel[NumberOfChannels];
            NumberOfFrames = AdqCommon.DefaultNumberOfFrames;
            AddRanges(ref aiModuleInfo);
            // A module that reports zero ranges makes this throw.
            DefaultRange = Ranges[0];
        }

        /// <summary>
        /// Occurs when an information text should be shown to user
        /// </summary>
        /// <remarks>
        /// Error numbers are returned as hexadecimal numbers.
        /// </remarks>
        public event EventHandler<InfoTextChangedEventArgs> OnInfoTextChanged;

        /// <summary>
        /// Gets a property indicating if an error has occurred
        /// </summary>
        public uint AdqError { get; set; }

        private readonly AdqDriver.ADQAIChannel[] _channelList;
        private string _infoText = string.Empty;

        private uint _numberOfFramesRead;
        private double _actualSampleFrequency;

        /// <summary>
        /// The order of this list sets the order of the channels within each frame.
        /// </summary>
        public System.Collections.Generic.List<ChannelSetting> ChannelSettings { get; } =
            new System.Collections.Generic.List<ChannelSetting>();

        public System.Collections.Generic.List<AnalogRange> Ranges { get; } = new System.Collections.Generic.List<AnalogRange>();


        /// <summary>
        /// Adds a range specified in the AdqAiModuleInfo struct
        /// </summary>
        private void AddRanges(ref AdqDriver.ADQAIModuleInfo adqAiModuleInfo)
        {
            // Only the first NumberOfRanges entries are read. The loop index becomes the
            // RangeIndex sent back to the driver.
            for (uint i = 0; i < adqAiModuleInfo.NumberOfRanges; i++)
            {
                AdqDriver.ADQAIRange adqRange = adqAiModuleInfo.Ranges[i];
                AnalogRange range = new AnalogRange(i, adqRange.PhysicalUnit, adqRange.DigitalMin, adqRange.DigitalMax,
                                                    adqRange.PhysicalMin, adqRange.PhysicalMax);
                Ranges.Add(range);
            }
        }


        /// <summary>
        /// Gets short model name
        /// </summary>
        public string ModelName { get; }

        /// <summary>
        /// Gets board index
        /// </summary>
        public uint BoardIndex { get; }

        /// <summary>
        /// Gets module index in the device
        /// </summary>
        public uint ModuleIndex { get; }

        /// <summary>
        /// Gets basic info for module
        /// </summary>
        public string ModuleName { get; private set; }

        public uint NumberOfChannels { get; }

        public uint NumberOfRanges { get; }

        public double MaxFrequencyHz { get; }


        private void BuildModuleName()
        {
            ModuleName = $"{ModelName}, " +
                         $"Board {BoardIndex}, " +
                         $"Module {ModuleIndex}, " +
                         $"{NumberOfChannels} {(NumberOfChannels == 1 ? "Channel" : "Channels")}, " +
                         $"{NumberOfRanges} {(NumberOfRanges == 1 ? "Range" : "Ranges")}, " +
                         $"max. {AdqCommon.FormatFrequency(MaxFrequencyHz)}";
        }


        /// <summary>
        /// UpdateChannelList must follow so FrameLength and the driver list match, and the
        /// settings take the ascending channel order of the frames.
        /// </summary>
        public void AddChannelSetting(uint channelIndex, AnalogRange range)
        {
            ChannelSettings.Add(new ChannelSetting(channelIndex, range));
        }


        /// <summary>
        /// Configures the module registers for the selected channels, 
        /// legal ranges and the sample frequency.
        /// </summary>
        /// <remarks>The module shall be properly set up before using this method</remarks>
        public void ConfigureModule()
        {
            // check number of frames
            if (NumberOfFrames == 0)
            {
                // The checks run before any driver call, so invalid input never reaches the
                // hardware.
                throw new ApplicationException("Please enter a valid number of frames.");
            }

            // check frame length
            if (FrameLength == 0)
            {
                // FrameLength is zero until UpdateChannelList has run with at least one setting.
                throw new ApplicationException("Please select channels in the channel list.");
            }

            // check sample frequency
            if (DesiredSampleFrequency <= 0.0)
            {
                throw new ApplicationException("Please enter a valid sample frequency.");
            }

            // A driver error here does not throw. It is only reported through InfoText.
            SetChannelListAndFrequency();

            // If the driver left the actual frequency at zero, this becomes positive infinity.
            SampleTime = 1 / _actualSampleFrequency;

            AdqError = 0;
            // Example: 50 frames of 3 channels gives 150 values. The uint product wraps silently
            // if it overflows.
            uint totalLength = NumberOfFrames * FrameLength;

            // Buffers of an unchanged size are reused, so old samples stay until overwritten.
            // ClearFrameBuffers forces a new allocation.
            if (Frames == null || Frames.Length != totalLength)
            {
                Frames = new uint[totalLength];
                PhysicalFrames = new double[totalLength];
            }

            _numberOfFramesRead = 0;
        }

        /// <summary>
        /// Updates the channel list according to the channel settings.
        /// </summary>
        /// <remarks>
        /// This method shall be called before calling the acquisition methods. 
        /// </remarks>
        public void UpdateChannelList()
        {
            // Clear channel list
            for (int i = 0; i < _channelList.Length; i++)
            {
                // Every entry is reset so channels no longer in ChannelSettings stop acquiring.
                _channelList[i].AcquireChannel = false;
                _channelList[i].RangeIndex = 0;
            }

            // Stays at Double.MaxValue when no channel is selected.
            MinResolution = Double.MaxValue;
            foreach(var selection in ChannelSettings)
            {
                // add range selected for channel
                _channelList[selection.ChannelIndex].AcquireChannel = true;
                _channelList[selection.ChannelIndex].RangeIndex = selection.Range.RangeIndex;
                // Keeps the finest resolution among the selected channels.
                if (MinResolution > selection.Range.PhysicalResolution) 
                {
                    MinResolution = selection.Range.PhysicalResolution;
                }
            }

            // One value per selected channel, which is what CalculatePhysicalFrames relies on.
            FrameLength = (uint)ChannelSettings.Count;
            // The driver gives each frame's values in ascending channel order.
            ChannelSettings.Sort((a, b) => a.ChannelIndex.CompareTo(b.ChannelIndex));
        }

        private void SetChannelListAndFrequency()
        {
            // The frequency the hardware can actually reach is written back into
            // _actualSampleFrequency.
            uint error = AdqDriver.adqAISetChannelListAndFrequency(BoardIndex, ModuleIndex, _channelList, NumberOfChannels, DesiredSampleFrequency, out _actualSampleFrequency);
            if (error != 0)
            {
                SetFunctionErrorInfo("adqAISetChannelListAndFrequency", error);
            }
        }
        
        /// <summary>
        /// Reads buffer from analog input module
        /// </summary>
        public void ReadFramesFromModule()
        {
            TotalNumberOfValuesRead = 0;

            // Pin the frames buffer so it is not moved by the garbage collector.
            var gcHandle = System.Runtime.InteropServices.GCHandle.Alloc(Frames, System.Runtime.InteropServices.GCHandleType.Pinned);
            // Frames must have been allocated by ConfigureModule with NumberOfFrames × FrameLength
            // values.
            AdqError = AdqDriver.adqAIReadBuffer(BoardIndex, ModuleIndex, FrameLength, NumberOfFrames, Frames, out _numberOfFramesRead);
            // Example: 3 channels with 40 frames read gives 120 values. This can be fewer than the
            // buffer holds.
            TotalNumberOfValuesRead = FrameLength * _numberOfFramesRead;
            gcHandle.Free();

            // Only the values actually read are converted. The rest of PhysicalFrames keeps its
            // earlier contents.
            CalculatePhysicalFrames();
        }

        private void CalculatePhysicalFrames()
        {
            // Values are interleaved. With FrameLength 2, channel slot 0 is at 0, 2, 4… and slot 1
            // is at 1, 3, 5…. Slot order is the ChannelSettings order, which is the channel order.
            for (uint ch = 0; ch < FrameLength; ch++)
            {
                ChannelSetting setting = ChannelSettings[(int)ch];
                AnalogRange range = setting.Range;
                
                for (uint i = ch; i < TotalNumberOfValuesRead; i += FrameLength)
                {
                    PhysicalFrames[i] = range.DigitalToPhysical(Frames[i]);
                }
            }
        }


        /// <summary>
        /// Stops data acquisition on module
        /// </summary>
        /// <returns>Error code</returns>
        public uint StopAcquisition()
        {
            // As with Reset, errors are both returned and reported through InfoText.
            uint error = AdqDriver.adqStop(BoardIndex, ModuleIndex);
            if (error != 0)
            {
                SetFunctionErrorInfo("adqStop", error);
            }

            return error;
        }


        /// <summary>
        /// Resets a module using the adqResetModule command
        /// </summary>
        /// <returns>Error code</returns>
        public uint Reset()
        {
            uint error = AdqDriver.adqResetModule(BoardIndex, ModuleIndex);
            if (error != 0)
            {
                SetFunctionErrorInfo("adqResetModule", error);
            }

            return error;
        }


        private void SetFunctionErrorInfo(string functionName, uint adqError)
        {
            // The code is shown unpadded, for example 0x40000005.
            InfoText = $"API-function {functionName} returned Error number: 0x{adqError:X}";
        }


        /// <summary>
        /// Raises event OnInfoTextChanged
        /// </summary>
        protected virtual void RaiseModuleInfoTextChanged(InfoTextChangedEventArgs e)
        {
            OnInfoTextChanged?.Invoke(this, e);
        }


        /// <summary>
        /// Gets or sets an text containing information. Raises event OnInfoTextChanged when InfoText is changed.
        /// </summary>
        public string InfoText
        {
            get
            {
                return _infoText;
            }
            set
            {
                // The event fires only on a change, so the same message twice in a row is raised
                // once.
                if (_infoText != value)
                {
                    _infoText = value;
                    InfoTextChangedEventArgs e = new InfoTextChangedEventArgs { InfoText = _infoText };
                    RaiseModuleInfoTextChanged(e);
                }
            }
        }


        public uint NumberOfFrames { get; set; }
      
        public uint FrameLength { get; set; }

        /// <summary>
        /// Gets number of frames captured by a call to ReadFramesFromModule
        /// </summary>
        public uint NumberOfFramesRead
        {
            get { return _numberOfFramesRead; }
        }
        
        /// <summary>
        /// Gets total number of values captured by a call to ReadFramesFromModule
        /// </summary>
        public uint TotalNumberOfValuesRead { get; private set; }

        /// <summary>
        /// Gets array containing buffered frames with interleaved data channels
        /// </summary>
        /// <remarks>
        /// For example, if two channels are selected for acquisition, 
        /// then the frames array shall have the following format <br />
        /// [ S0CH0, S0CH1, S1CH0, S1CH1, S2CH0, S2CH1, S3CH0, S3CH1, ...] 
        /// </remarks>
        public uint[] Frames { get; private set; }

        /// <summary>
        /// Gets array containing physical frames with interleaved data channels
        /// <value>Array containing buffered physical frames for all selected channels</value>
        /// </summary>
        /// <remarks>
        /// For example, if two channels are selected for acquisition, 
        /// then the PhysicalFrames array shall have the following format (interleaved channels) <br />
        /// [ S0CH0, S0CH1, S1CH0, S1CH1, S2CH0, S2CH1, S3CH0, S3CH1, ...] 
        /// </remarks>
        public double[] PhysicalFrames { get; private set; }

        /// <summary>
        /// The smallest PhysicalResolution of the selected channels, or Double.MaxValue if none is
        /// selected.
        /// </summary>
        public double MinResolution { get; private set; }

        /// <summary>
        /// Returns the actual sample frequency for the current frequency divider in Hz.
        /// </summary>
        public double ActualSampleFrequency => _actualSampleFrequency;

        /// <summary>
        /// The period of the actual sample frequency, set by ConfigureModule.
        /// </summary>
        public double SampleTime { get; private set; }


        /// <summary>
        /// The desired sample frequency. The actual sample frequency will be adapted to divider used.
        /// </summary>
        public double DesiredSampleFrequency { get; set; }


        public void ClearFrameBuffers()
        {
            // Always clean the whole array to remove potentially old frame data
            Frames = null;
            PhysicalFrames = null;
        }


        /// <summary>
        /// Gets the time in seconds to wait for data capture.
        /// </summary>            
        public double GetSecondsToWait()
        {
            // Prevent division with zero
            if (_actualSampleFrequency == 0.0) return 0.0;
            // Example: 50 frames at 1000 Hz gives 0.05 s.
            return NumberOfFrames / _actualSampleFrequency;
        }

        /// <summary>
        /// The default analog range
        /// </summary>
        public AnalogRange DefaultRange { get; }
    }
}
