/*
 * Wraps one analog input module of a data acquisition board: it keeps the module's ranges and
 * selected channels, sends the channel list, sample rate and buffer sizes to the driver, and runs
 * a continuous read on a BackgroundWorker. Callers add ChannelSettings, call UpdateChannelList,
 * then InitAcquisition and StartAcquisition. The worker reads blocks of raw frames into a pinned
 * buffer, converts them to physical values in one of two display buffers, and swaps the buffers
 * when the consumer sets RequestFramesToDisplay. Status and data changes leave through
 * ModulePropertyChanged and ModuleInfoTextChanged, and driver errors reach the completion handler
 * through shared fields.
 */
using ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace AIReadContinuous.ALLDAQ
{
    using AIReadContinuous.Utility;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The worker thread writes the buffers, counters and error fields while a run is active, and
    /// the public request flags are set by a consumer and cleared by the worker.
    /// </summary>
    public class AnalogInputModule
    {
        /// <summary>
        /// Divides ActualSampleFrequency in ConfigureModule to give the number of frames in one
        /// notify block.
        /// </summary>
        private const int _notificationsPerSecond = 10;

        /// <summary>
        /// Set once from the clock base frequency divided by the minimum divider, e.g. a 10 MHz
        /// base with divider 20 gives 500 kHz; it feeds the default desired rate and the module
        /// name.
        /// </summary>
        private readonly double _maxFrequencyHz;

        /// <summary>
        /// One entry per hardware channel, indexed by channel number; UpdateChannelList rebuilds
        /// the selection in it and SetChannelListAndFrequencySampleTime sends the whole array to
        /// the driver.
        /// </summary>
        private ADQAIChannel[] _channelList;
        /// <summary>
        /// Created once by InitAcquisition and reused across runs until ClearModuleResources drops
        /// it.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Frames requested per adqAIReadContinuous call; it also sets the size of _frames.
        /// </summary>
        private uint _notifyAfterFrames;
        /// <summary>
        /// Last driver error, with _errorFunctionName naming its source; both are written on the
        /// worker thread and reported by Worker_RunWorkerCompleted, and SetRange writes them too.
        /// </summary>
        private uint _adqError;
        private string _errorFunctionName;
        /// <summary>
        /// Raw interleaved values of one notify block, frame after frame with FrameLength values
        /// each; it is pinned while the driver reads into it.
        /// </summary>
        private uint[] _frames;
        /// <summary>
        /// Points at whichever of the two display buffers is being filled; the other may be the one
        /// exposed as DisplayBuffer.
        /// </summary>
        private double[] _physicalFrames;
        private double[] _physicalFrames1;
        private double[] _physicalFrames2;
        /// <summary>
        /// Next write position in _physicalFrames, counted in values, and reset to 0 when that
        /// buffer is full.
        /// </summary>
        private uint _physicalIndex;

        public event EventHandler<InfoTextChangedEventArgs> ModuleInfoTextChanged;
        public event EventHandler<ModulePropertyChangedEventArgs> ModulePropertyChanged;

        /// <summary>
        /// Selected channels in frame order: entry i describes value i of every frame, which is how
        /// ProcessFrames picks the range to convert with.
        /// </summary>
        public List<ChannelSetting> ChannelSettings { get; } = new List<ChannelSetting>();

        public List<AnalogRange> Ranges { get; } = new List<AnalogRange>();

        /// <summary>
        /// For ADQ-412 modules ProcessFrames stores a scaled average here for each frame position
        /// whose hardware range index reads 0; the array has only two positions.
        /// </summary>
        public double[] ValueRangeDown = new double[2];

        public int[] WaitAfterHardwareRangeUp = new int[2];

        public bool AutoRange = false;

        /// <summary>
        /// BuildModuleName needs the counts and _maxFrequencyHz set first, and Ranges must not be
        /// empty because DefaultRange takes Ranges[0]. DisplaySeconds is set so that a default
        /// frame count fills one screen at the default rate, e.g. 2000 frames at 1000 Hz gives 2
        /// seconds.
        /// </summary>
        public AnalogInputModule(string boardName, uint boardIndex, uint moduleIndex, ref ADQGeneralModuleInfo generalInfo, ref ADQAIModuleInfo aiModuleInfo)
        {
            ModelName = AdqCommon.GetModelName(boardName);
            BoardIndex = boardIndex;
            ModuleIndex = moduleIndex;
            NumberOfChannels = aiModuleInfo.NumberOfChannels;
            NumberOfRanges = aiModuleInfo.NumberOfRanges;
            _maxFrequencyHz = generalInfo.ClockBaseFrequencyHz / generalInfo.ClockMinimumDivider;
            DesiredSampleFrequency = Math.Round(_maxFrequencyHz * AdqCommon.DefaultDesiredSampleFrequencyFactor);
            BuildModuleName();
            DisplaySeconds = AdqCommon.DefaultDisplayNumberOfFrames / DesiredSampleFrequency;

            AddRanges(ref aiModuleInfo);
            DefaultRange = Ranges[0];

            GetTriggerInfo(boardIndex, moduleIndex);
        }

        /// <summary>
        /// Each driver range descriptor is wrapped with its own index, so the index can later be
        /// sent back in the channel list.
        /// </summary>
        private void AddRanges(ref ADQAIModuleInfo adqAiModuleInfo)
        {
            for (uint rangeIndex = 0; rangeIndex < adqAiModuleInfo.NumberOfRanges; rangeIndex++)
            {
                ADQAIRange adqRange = adqAiModuleInfo.Ranges[rangeIndex];
                AnalogRange range = new AnalogRange(rangeIndex, adqRange.PhysicalUnit,
                    adqRange.DigitalMin, adqRange.DigitalMax, adqRange.PhysicalMin, adqRange.PhysicalMax);
                Ranges.Add(range);
            }
        }

        public string ModelName { get; }

        public uint BoardIndex { get; }

        public uint ModuleIndex { get; }

        public string ModuleName { get; private set; }

        public uint NumberOfChannels { get; }

        public uint NumberOfRanges { get; }

        public HardwareTrigger HardwareTrigger { get; private set; }

        /// <summary>
        /// The parameter is a position in ChannelSettings. The loop swallows the exception from
        /// each failed lookup and tries again, so it returns only once an entry exists at that
        /// position.
        /// </summary>
        public ChannelSetting GetChannelSetting(uint channel)
        {
            var success = false;
            ChannelSetting cs = null;
            do
            {
                try
                {
                    cs = ChannelSettings[(int)channel];
                    success = true;
                }
                catch
                {
                }
            } while (!success);
            return cs;
        }

        public string TriggerDescription => HardwareTrigger != null ? HardwareTrigger.TriggerDescription : "No hardware trigger supported";

        private void BuildModuleName()
        {
            // Picks singular or plural words from the counts, e.g. "..., 1 Channel, 4 Ranges, max.
            // ...".
            ModuleName = $@"{ModelName}, Board {BoardIndex}, Module {ModuleIndex}, {NumberOfChannels} {(NumberOfChannels == 1 ? "Channel": "Channels")}, {NumberOfRanges} {(NumberOfRanges == 1 ? "Range" : "Ranges")}, max. {AdqCommon.FormatFrequency(_maxFrequencyHz)}";
        }

        /// <summary>
        /// A trigger object is created only when the module reports a start or stop source, so
        /// HardwareTrigger stays null otherwise and callers must check it. A driver error is shown
        /// as info text and returned.
        /// </summary>
        private uint GetTriggerInfo(uint boardIndex, uint moduleIndex)
        {
            var adqHwTriggerInfo = new ADQHWTriggerInfo(0xB0000u);
            var adqError = AdqDriver.adqGetHWTriggerInfo(boardIndex, moduleIndex, ref adqHwTriggerInfo);
            if (adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                SetErrorInfo("adqGetHWTriggerInfo", adqError);
            }
            else
            {
                if (adqHwTriggerInfo.HWTriggerStartSource > 0 || adqHwTriggerInfo.HWTriggerStopSource > 0)
                {
                    HardwareTrigger = new HardwareTrigger(BoardIndex, ModuleIndex, ref adqHwTriggerInfo);
                }
            }

            return adqError;
        }

        public void AddChannelSetting(uint channelIndex, AnalogRange range)
        {
            ChannelSettings.Add(new ChannelSetting(channelIndex, range));
        }

        /// <summary>
        /// Must run after ChannelSettings changes and before InitAcquisition, because
        /// ConfigureModule sends _channelList to the driver and relies on FrameLength. Every
        /// hardware channel is first deselected with range 0, then each setting selects its channel
        /// with its range index.
        /// </summary>
        public void UpdateChannelList()
        {
            if (_channelList == null)
            {
                _channelList = new ADQAIChannel[NumberOfChannels];
            }

            for (var i = 0; i < _channelList.Length; i++)
            {
                _channelList[i].AcquireChannel = false;
                _channelList[i].RangeIndex = 0;
            }

            // With no settings MinResolution stays at Double.MaxValue; otherwise it ends as the
            // finest step among the selected ranges.
            MinResolution = Double.MaxValue;
            foreach (var cs in ChannelSettings)
            {
                _channelList[cs.ChannelIndex].AcquireChannel = true;
                _channelList[cs.ChannelIndex].RangeIndex = cs.Range.RangeIndex;
                if (MinResolution > cs.Range.PhysicalResolution)
                {
                    MinResolution = cs.Range.PhysicalResolution;
                }
            }

            // One value per selected channel in each frame.
            FrameLength = (uint)ChannelSettings.Count;
        }

        /// <summary>
        /// Returns at once while a run is active. Otherwise it resets and configures the module; a
        /// throw from configuration leaves ModuleIsBusy false. The worker is created on first use,
        /// and StartAcquisition must follow because it runs that worker.
        /// </summary>
        public void InitAcquisition()
        {
            if (ModuleIsBusy)
            {
                return;
            }

            Reset();
            ConfigureModule();
            ModuleIsBusy = true;
            if (_worker == null)
            {
                _worker = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
                _worker.DoWork += Worker_DoWork;
                _worker.ProgressChanged += Worker_ProgressChanged;
                _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            }
        }

        /// <summary>
        /// The driver has to report the actual sample rate before any frame counts are computed
        /// from it.
        /// </summary>
        private void ConfigureModule()
        {
            CheckCommonSettings();
            SetChannelListAndFrequencySampleTime();

            // Keeps DisplaySeconds * ActualSampleFrequency at or above about one frame, so
            // displayFrames below does not start out empty.
            if (DisplaySeconds < SampleTime)
            {
                throw new ApplicationException($"The display time ({DisplaySeconds} sec) should be larger than the sample time {SampleTime} sec.");
            }

            var displayFrames = (uint)(DisplaySeconds * ActualSampleFrequency);
            // Notify block is the smaller of one screen and a tenth of a second (at least one
            // frame), e.g. min(2000, 100) = 100 frames; a StopAfterFrames count smaller than that
            // shrinks it further.
            _notifyAfterFrames = Math.Min(displayFrames, Math.Max(1u, (uint)(ActualSampleFrequency / _notificationsPerSecond)));
            if ((StopAfterFrames > 0) && (StopAfterFrames < _notifyAfterFrames))
            {
                _notifyAfterFrames = (uint)StopAfterFrames;
            }

            var numberOfValues = _notifyAfterFrames * FrameLength;
            // Reallocated only when the size changes, so repeated runs with the same settings
            // reuse the block.
            if ((_frames == null) || (_frames.Length != numberOfValues))
            {
                _frames = new uint[numberOfValues];
            }

            // A fixed run shorter than one screen shrinks the display buffer to match, so that
            // single buffer can fill and be handed over; e.g. StopAfterFrames 50 against 2000
            // display frames gives 50.
            if ((StopAfterFrames > 0) && (StopAfterFrames < displayFrames))
            {
                displayFrames = (uint)StopAfterFrames;
            }

            DisplayBufferNumberOfFrames = displayFrames;
            uint displayValues = displayFrames * FrameLength;
            // Both display buffers always get the same size, so checking the first decides for
            // both.
            if ((_physicalFrames1 == null) || (_physicalFrames1.Length != displayValues))
            {
                _physicalFrames1 = new double[displayValues];
                _physicalFrames2 = new double[displayValues];
            }

            DisplayBufferLength = displayValues;

            // Listeners learn the new DisplayBufferLength before any data arrives.
            RaisePropertyChanged(AdqCommon.PropertyType.DisplayBufferLength);
        }

        /// <summary>
        /// A zero desired frequency, a zero display time or no selected channels stops
        /// configuration with a message meant for the user.
        /// </summary>
        private void CheckCommonSettings()
        {
            if (Math.Abs(this.DesiredSampleFrequency) < double.Epsilon)
            {
                throw new ApplicationException("Please enter a valid sample frequency.");
            }
            if (Math.Abs(this.DisplaySeconds) < double.Epsilon)
            {
                throw new ApplicationException("Please enter a valid display time.");
            }
            if (FrameLength == 0)
            {
                throw new ApplicationException("Please select channels in the channel list.");
            }
        }

        /// <summary>
        /// The driver answers with the rate it will really use, and that becomes
        /// ActualSampleFrequency and SampleTime. An error throws, so the method returns true
        /// whenever it returns.
        /// </summary>
        private bool SetChannelListAndFrequencySampleTime()
        {
            uint adqError;
            double sampleFrequency;
            adqError = AdqDriver.adqAISetChannelListAndFrequency(BoardIndex, ModuleIndex, _channelList, NumberOfChannels, DesiredSampleFrequency, out sampleFrequency);
            if (adqError == ADQ_CONSTANTS.ADQ_EOK)
            {
                UpdateActualSampleFrequencyAndSampleTime(sampleFrequency);
            }
            else
            {
                throw new ApplicationException(string.Format("Function adqAISetChannelListAndFrequency returned Error number: 0x{0:X}", adqError));
            }
            return (adqError == ADQ_CONSTANTS.ADQ_EOK);
        }

        /// <summary>
        /// Only a start edge counts; a stop trigger alone does not put the run into the waiting
        /// state.
        /// </summary>
        private bool IsUsingStartTrigger()
        {
            return (HardwareTrigger != null) && HardwareTrigger.StartTriggerEnabled;
        }

        private void EnableHardwareTrigger()
        {
            if (HardwareTrigger != null)
            {
                HardwareTrigger.EnableHardwareTrigger();
            }
        }

        /// <summary>
        /// InitAcquisition must have run so that _worker exists and the module is configured; the
        /// reading itself happens in Worker_DoWork.
        /// </summary>
        public void StartAcquisition()
        {
            UpdateModuleInfo("Acquisition initialized");
            _worker.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the worker thread. Each progress report carries a PropertyType cast to int,
        /// which Worker_ProgressChanged turns back into a ModulePropertyChanged event. Driver
        /// errors end the run with _adqError and _errorFunctionName set for the completion handler,
        /// rather than by throwing.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            _errorFunctionName = string.Empty;
            TotalFramesAcquired = 0;
            TotalFramesDisplayed = 0;
            TotalFramesSkipped = 0;

            worker.ReportProgress((int)AdqCommon.PropertyType.UpdateNumberOfFrames);

            // Each run starts filling the first display buffer at position 0.
            _physicalFrames = _physicalFrames1;
            _physicalIndex = 0;

            if (IsUsingStartTrigger())
            {
                worker.ReportProgress((int)AdqCommon.PropertyType.WaitingForTrigger);
            }
            
            // Triggers are armed before the read starts; EnableHardwareTrigger throws on a driver
            // error, before the buffer is pinned.
            EnableHardwareTrigger();
            // Pinning keeps the array at a fixed address for the whole continuous read. The handle
            // is freed before returning after either start error, and after the read loop.
            var pinnedFrames = GCHandle.Alloc(_frames, GCHandleType.Pinned);
            // ADQ-412 modules get an extra driver call before the continuous start, and a failure
            // there is reported under the start function's name.
            if(ModelName.Equals("ADQ-412"))
            {
                _adqError = AdqDriver.adqReadWithAdditionalInformation(BoardIndex, ModuleIndex, 0x1100001u);
                if (_adqError != ADQ_CONSTANTS.ADQ_EOK)
                {
                    pinnedFrames.Free();
                    _errorFunctionName = "adqAIReadContinuousStart";
                    return;
                }
            }
       
            // The code treats a StopAfterFrames of 0 as no limit throughout, and the value is
            // passed to the driver unchanged.
            _adqError = AdqDriver.adqAIReadContinuousStart(BoardIndex, ModuleIndex, _notifyAfterFrames,
                StopAfterFrames, null, IntPtr.Zero);
            if (_adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                pinnedFrames.Free();
                _errorFunctionName = "adqAIReadContinuousStart";
            }
            else
            {
                if (IsUsingStartTrigger())
                {
                    worker.ReportProgress((int)AdqCommon.PropertyType.TriggerArmed);
                }
                else
                {
                    worker.ReportProgress((int)AdqCommon.PropertyType.AcquisitionRunning);
                }


                // Reads one notify block per call until cancellation or a driver error;
                // cancellation is seen only between reads.
                while (true)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    uint numberOfFramesReturned;
                    // Every call reads into the same _frames, so each block must be converted
                    // before the next read overwrites it.
                    _adqError = AdqDriver.adqAIReadContinuous(BoardIndex, ModuleIndex, FrameLength, _notifyAfterFrames, _frames, true, out numberOfFramesReturned);
                    TotalFramesAcquired += numberOfFramesReturned;
                    if (_adqError != ADQ_CONSTANTS.ADQ_EOK)
                    {
                        // An error that arrives exactly when the frame limit is reached counts as
                        // the normal end of a fixed-length run and is cleared, e.g.
                        // StopAfterFrames 500 with 500 frames acquired.
                        if ((StopAfterFrames > 0) && (StopAfterFrames == TotalFramesAcquired))
                        {
                            _adqError = ADQ_CONSTANTS.ADQ_EOK;
                            break;
                        }
                        // Frames delivered together with an error are still converted before the
                        // run ends.
                        if (numberOfFramesReturned > 0)
                        {
                            ProcessAcquiredFrames(worker, numberOfFramesReturned);
                        }
                        _errorFunctionName = "adqAIReadContinuous";
                        break;
                    }
                    if (numberOfFramesReturned > 0)
                    {
                        ProcessAcquiredFrames(worker, numberOfFramesReturned);
                    }
                }

                pinnedFrames.Free();
                // The module is stopped after every run that started, whether it was cancelled,
                // reached its limit or failed.
                AdqDriver.adqStop(BoardIndex, ModuleIndex);
            }
        }

        /// <summary>
        /// After converting the block it answers a pending RequestUpdateNumberOfFrames with one
        /// UpdateModuleInfo report and clears the flag.
        /// </summary>
        private void ProcessAcquiredFrames(BackgroundWorker worker, uint numberOfFramesReturned)
        {
            CalculatePhysicalFrames(numberOfFramesReturned);
            if (RequestUpdateNumberOfFrames)
            {
                RequestUpdateNumberOfFrames = false;
                worker.ReportProgress((int)AdqCommon.PropertyType.UpdateModuleInfo);
            }
        }

        /// <summary>
        /// Walks the block in steps of as many values as ProcessFrames could store before the
        /// display buffer filled. Each full buffer is handed over or discarded, and writing
        /// restarts at 0. With FrameLength 2, a 6-value display buffer and a 4-frame block, the
        /// first call stores 6 values and the buffer switches; the second call stores the remaining
        /// 2 at positions 0 and 1.
        /// </summary>
        private void CalculatePhysicalFrames(uint numberOfFramesReturned)
        {
            uint numberOfValuesReturned = numberOfFramesReturned * FrameLength;
            uint digitalIndex = 0;
            while (digitalIndex < numberOfValuesReturned)
            {
                uint valuesCalculated = ProcessFrames(numberOfValuesReturned, digitalIndex);
                digitalIndex += valuesCalculated;
                _physicalIndex += valuesCalculated;

                if (_physicalIndex >= DisplayBufferLength)
                {
                    SwitchDisplayFrameBuffer();
                    _physicalIndex = 0;
                }
            }
        }

        /// <summary>
        /// Works column by column. For frame position i it steps through the raw block and the
        /// display buffer in strides of FrameLength, converting with that position's range until
        /// either one runs out, and it returns the total number of values stored. Both start
        /// indices must sit on a frame boundary for the columns to line up.
        /// </summary>
        private uint ProcessFrames(uint numberOfValuesReturned, uint digitalIndex)
        {
            uint valuesCalculated = 0;
            for (uint i = 0; i < FrameLength; i++)
            {
                var cs = GetChannelSetting(i);
                var range = cs.Range;
                uint physicalIndex = _physicalIndex + i;
                uint digitalIndex0 = digitalIndex + i;
                while (digitalIndex0 < numberOfValuesReturned
                    && physicalIndex < DisplayBufferLength)
                {
                    if (ModelName.Equals("ADQ-412"))
                    {
                        // For ADQ-412 the upper bits of each raw word are masked off before
                        // conversion.
                        _physicalFrames[physicalIndex] = range.DigitalToPhysical(_frames[digitalIndex0] & 0x3FFFF);
                    }
                    else
                    {
                        _physicalFrames[physicalIndex] = range.DigitalToPhysical(_frames[digitalIndex0]);
                    }
                    digitalIndex0 += FrameLength;
                    physicalIndex += FrameLength;
                    valuesCalculated++;
                }
                // For ADQ-412 the driver is asked for the current hardware range after each
                // column, and GetRange receives the frame position i as the channel number.
                if (ModelName.Equals("ADQ-412"))
                {
                    GetRange(i, out uint rangeIndex);
                    if (rangeIndex == 0)
                    {
                        uint j = i;
                        double averageValue = 0;
                        int count;
                        // Averages the first 25 values of channel i (fewer when the block holds
                        // fewer frames) from the start of the read buffer and display buffer, not
                        // from the current position; the average is scaled by 1000 into
                        // ValueRangeDown.
                        for (count = 0; count < 25 && j < numberOfValuesReturned; count++)
                        {
                            // If this flag bit is set in any value it checks, the sum is replaced
                            // by a fixed large value and the scan ends.
                            if ((_frames[j] & 0x40000) != 0)
                            {
                                averageValue = 1.795897237624691e+305;
                                break;
                            }
                            else
                            {
                                if ((_frames[j] & 0x80000) != 0)
                                {
                                    averageValue += _physicalFrames[j];
                                }
                                else
                                {
                                    averageValue += _physicalFrames[j];
                                }
                            }
                            
                            j += FrameLength;
                        }
                        // count is the number of values summed before the scan ended.
                        ValueRangeDown[i] = averageValue * 1000 / count;
                    }
                }
            }
            return valuesCalculated;
        }

        /// <summary>
        /// Called each time the fill buffer is full. Only when the consumer has asked for data are
        /// the buffers swapped: the full one becomes DisplayBuffer and filling moves to the other.
        /// Otherwise the same buffer is refilled from 0 and its frames count as skipped. The
        /// DisplayBuffer event is raised here on the worker thread, not through ReportProgress.
        /// </summary>
        private void SwitchDisplayFrameBuffer()
        {
            if (RequestFramesToDisplay)
            {
                RequestFramesToDisplay = false;
                if (_physicalFrames == _physicalFrames1)
                {
                    DisplayBuffer = _physicalFrames1;
                    _physicalFrames = _physicalFrames2;
                }
                else
                {
                    DisplayBuffer = _physicalFrames2;
                    _physicalFrames = _physicalFrames1;
                }
                
                TotalFramesDisplayed += DisplayBufferNumberOfFrames;
                RaisePropertyChanged(AdqCommon.PropertyType.DisplayBuffer);
            }
            else
            {
                TotalFramesSkipped += DisplayBufferNumberOfFrames;
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured when RunWorkerAsync
        /// was called.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            RaisePropertyChanged((AdqCommon.PropertyType)e.ProgressPercentage);
        }

        /// <summary>
        /// Clears ModuleIsBusy so that InitAcquisition can run again. An exception thrown in
        /// Worker_DoWork arrives as e.Error and is reported in place of a stored driver error;
        /// either one raises AcquisitionErrorOccurred.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ModuleIsBusy = false;
            RaisePropertyChanged(AdqCommon.PropertyType.AcquisitionEnded);
            RaisePropertyChanged(AdqCommon.PropertyType.UpdateNumberOfFrames);

            if (e.Error != null)
            {
                UpdateModuleInfo(e.Error.Message);
                RaisePropertyChanged(AdqCommon.PropertyType.AcquisitionErrorOccurred);
            }
            else if (_adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                SetErrorInfo(_errorFunctionName, _adqError);
                RaisePropertyChanged(AdqCommon.PropertyType.AcquisitionErrorOccurred);
            }
            UpdateModuleInfo("Acquisition ended.");
        }

        /// <summary>
        /// Only requests cancellation; Worker_DoWork notices it before its next read.
        /// </summary>
        public void CancelAcquisition()
        {
            _worker.CancelAsync();
        }

        /// <summary>
        /// Stops the module at once instead of waiting for the worker loop to see the cancellation;
        /// Worker_DoWork also calls adqStop after its loop.
        /// </summary>
        public uint StopAcquisition()
        {
            CancelAcquisition();
            uint adqError = AdqDriver.adqStop(BoardIndex, ModuleIndex);
            if (adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                SetErrorInfo("adqStop", adqError);
            }
            return adqError;
        }

        /// <summary>
        /// InitAcquisition also calls this at the start of every run. The outcome is reported as
        /// info text and the driver code is returned.
        /// </summary>
        public uint Reset()
        {
            uint adqError = AdqDriver.adqResetModule(BoardIndex, ModuleIndex);
            if (adqError == ADQ_CONSTANTS.ADQ_EOK)
            {
                UpdateModuleInfo(string.Format($"Reset board {BoardIndex} module {ModuleIndex}"));
            }
            else 
            {
                SetErrorInfo("adqResetModule", adqError);
            }
            return adqError;
        }

        private void SetErrorInfo(string functionName, uint adqError)
        {
            UpdateModuleInfo(string.Format("Function {0} returned Error number: 0x{1:X}", functionName, adqError));
        }

        /// <summary>
        /// Handlers run on whichever thread calls this, including the worker thread.
        /// </summary>
        private void UpdateModuleInfo(string info)
        {
            if (ModuleInfoTextChanged != null)
            {
                var args = new InfoTextChangedEventArgs { InfoText = info };
                ModuleInfoTextChanged(this, args);
            }
        }

        public bool ModuleIsBusy { get; private set; }
        /// <summary>
        /// These two flags are set by the consumer and cleared by the worker: the first asks for
        /// the next full display buffer, the second for one UpdateModuleInfo report.
        /// </summary>
        public bool RequestFramesToDisplay { get; set; }
        public bool RequestUpdateNumberOfFrames { get; set; }
        /// <summary>
        /// The counters are reset at the start of each run, and each full buffer adds
        /// DisplayBufferNumberOfFrames to either the displayed or the skipped count.
        /// </summary>
        public ulong TotalFramesAcquired { get; private set; }
        public ulong TotalFramesDisplayed { get; private set; }
        public ulong TotalFramesSkipped { get; private set; }
        /// <summary>
        /// 0 means no frame limit. A smaller limit also shrinks the notify block and the display
        /// buffer in ConfigureModule.
        /// </summary>
        public ulong StopAfterFrames { get; set; }
        public double DisplaySeconds { get; set; }
        public uint FrameLength { get; set; }
        public uint DisplayBufferNumberOfFrames { get; private set; }
        public uint DisplayBufferLength { get; private set; }
        /// <summary>
        /// The buffer handed over last; the worker does not write to it again until a later swap
        /// makes it the fill buffer.
        /// </summary>
        public Double[] DisplayBuffer { get; private set; }
        public double MinResolution { get; private set; }

        private void RaisePropertyChanged(AdqCommon.PropertyType propertyType)
        {
            if (ModulePropertyChanged != null)
            {
                var args = new ModulePropertyChangedEventArgs
                {
                    ChangedProperty = propertyType
                };
                ModulePropertyChanged(this, args);
            }
        }

        /// <summary>
        /// SampleTime is the reciprocal of the frequency, e.g. 1000 Hz gives 0.001 s.
        /// </summary>
        private void UpdateActualSampleFrequencyAndSampleTime(double sampleFrequency)
        {
            ActualSampleFrequency = sampleFrequency;
            SampleTime = 1 / sampleFrequency;
            RaisePropertyChanged(AdqCommon.PropertyType.ActualSampleFrequency);
        }

        public double ActualSampleFrequency { get; private set; }
        public double SampleTime { get; private set; }
        public double DesiredSampleFrequency { get; set; }
        public AnalogRange DefaultRange { get; }

        /// <summary>
        /// Afterwards InitAcquisition creates a new worker and ConfigureModule reallocates the
        /// buffers, since they are null.
        /// </summary>
        public void ClearModuleResources()
        {
            _worker = null;
            _frames = null;
            _physicalFrames1 = null;
            _physicalFrames2 = null;
        }

        /// <summary>
        /// A failure is only recorded in _adqError and _errorFunctionName, the fields an
        /// acquisition run also uses, and is not raised as info text.
        /// </summary>
        public void SetRange(uint channel, uint rangeIndex)
        {
            _adqError = AdqDriver.adqAISetChannelHardwareRange(BoardIndex, ModuleIndex, channel, rangeIndex);
            if (_adqError != ADQ_CONSTANTS.ADQ_EOK)
            {
                _errorFunctionName = "adqAISetChannelHardwareRange";
            }
        }

        /// <summary>
        /// Retries until the driver gives an index no greater than 20, and gives up on a driver
        /// error; the error of the acquisition stored in _adqError is kept.
        /// </summary>
        public void GetRange(uint channel, out uint rangeIndex)
        {
            uint adqError;
            do
            {
                adqError = AdqDriver.adqAIGetChannelHardwareRange(BoardIndex, ModuleIndex, channel, out rangeIndex);
            } while (adqError == ADQ_CONSTANTS.ADQ_EOK && rangeIndex > 20);
        }
    }
}
