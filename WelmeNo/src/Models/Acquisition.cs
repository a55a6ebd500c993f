/*
 * Runs one continuous analog-input acquisition on a single module of a data-acquisition board
 * through AdqDriver, then computes a per-channel average and root-mean-square deviation from the
 * samples. After construction the caller must call InitBuffers, then StartAcquisition, which
 * prepares the module synchronously and hands the reading loop to a BackgroundWorker. The worker
 * reads chunks of frames into a pinned per-read buffer and appends them to one interleaved buffer
 * for the whole run, reporting progress after each chunk. The status, the totals and that buffer
 * are static, so every instance shares them. Cancelling asks the worker to stop and arms a
 * one-second timer that stops the module if the run is still busy.
 */
using ALLDAQ_DLL.Devices.Boards;
using WelmeNo.Utility;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace WelmeNo.Models
{
    public class Acquisition : ObservableObject
    {
        /// <summary>
        /// Divisor applied to the actual sample frequency to size each driver read in frames.
        /// </summary>
        private const int _notificationsPerSecond = 5;
        private BackgroundWorker _worker;
        private DispatcherTimer _dispatcherTimer;

        /// <summary>
        /// Board, module and range indexes are passed unchanged to every driver call.
        /// </summary>
        private readonly uint _boardIndex;
        private readonly uint _moduleIndex;
        private readonly uint _rangeIndex;

        private AiModule _aiModule;
        private readonly AnalogModuleRange _analogRange;
        private AdqDriver.ADQAIChannel[] _adqAiChannelList;
        /// <summary>
        /// Static and shared by all instances; InitBuffers clears an Error left by an earlier run.
        /// </summary>
        private static AcquisitionStatus _acqStatus;

        /// <summary>
        /// These counts are static, so constructing another Acquisition overwrites them for every
        /// existing instance.
        /// </summary>
        private static uint _totalNumberOfValuesToAcquire;
        private static uint _totalNumberOfFramesToAcquire;
        private static uint _totalFramesAcquired;
        /// <summary>
        /// Index in _allAcquiredValues where CopyAcquiredValues writes the next chunk; reset to 0
        /// when a run starts.
        /// </summary>
        private static uint _valueOffset;
        /// <summary>
        /// Number of values in one frame, used as the channel count when splitting the interleaved
        /// samples.
        /// </summary>
        private static uint _frameLength;
        private static uint _numberOfValuesPerNotification;
        /// <summary>
        /// Holds every sample of the run, frame after frame, so value i belongs to channel position
        /// i % _frameLength.
        /// </summary>
        private static uint[] _allAcquiredValues;
        /// <summary>
        /// Receives one driver read of _notifyAfterFrames frames and is reused across reads and
        /// runs while its size stays the same.
        /// </summary>
        private uint[] _acquiredFramesPerNotification;
        /// <summary>
        /// Indexed by position within a frame, not by hardware channel number.
        /// </summary>
        private ulong[] _channelDigitalSums;

        private readonly double _desiredSampleFrequency;
        /// <summary>
        /// Frames the driver is asked to deliver per read; set by CalculateNotificationFramesCount.
        /// </summary>
        private uint _notifyAfterFrames;

        /// <summary>
        /// Ensures the stop timer is armed only once per run, however many times CancelAcquisition
        /// is called.
        /// </summary>
        private bool _isCanceledByUser;

        private string _infoText;
        private double _actualSampleFrequency;

        public List<uint> ChannelIndexes { get; }
        public uint[] ChannelAverages { get; private set; }
        public ulong[] ChannelRmsds { get; private set; }
        public uint NominalDigital { get; set; }

        public event EventHandler<AcquisitionStatusChangedEventArgs> AcquisitionStatusChanged;
        public event EventHandler<AcquisitionProgressChangedEventArgs> AcquisitionProgressChanged;

        /// <summary>
        /// Copies indexes and sizes out of the settings and attaches the caller's handlers, which
        /// must later be detached through RemoveAcquisitionEventHandlers with the same delegates.
        /// </summary>
        public Acquisition(AcquisitionSettings acquisitionSettings,
                           EventHandler<AcquisitionStatusChangedEventArgs> acquisitionStatusChanged,
                           EventHandler<AcquisitionProgressChangedEventArgs> acquisitionProgressChanged,
                           PropertyChangedEventHandler propertyChangedHandler)
        {
            _boardIndex = acquisitionSettings.AiModule.Board.BoardIndex;
            _moduleIndex = acquisitionSettings.AiModule.ModuleIndex;
            _aiModule = acquisitionSettings.AiModule;
            _analogRange = acquisitionSettings.AnalogRange;
            _rangeIndex = acquisitionSettings.AnalogRange.RangeIndex;
            _adqAiChannelList = acquisitionSettings.AdqAiChannelList;
            ChannelIndexes = acquisitionSettings.ChannelIndexes;

            _desiredSampleFrequency = _aiModule.DesiredSampleFrequency;
            _frameLength = _aiModule.FrameLength;
            _totalNumberOfFramesToAcquire = _aiModule.NumberOfFrames;
            // Total values equal frames times values per frame, e.g. 1000 frames of 4 channels
            // give 4000 values.
            _totalNumberOfValuesToAcquire = _totalNumberOfFramesToAcquire * _frameLength;

            AcquisitionStatusChanged += acquisitionStatusChanged;
            AcquisitionProgressChanged += acquisitionProgressChanged;
            PropertyChanged += propertyChangedHandler;

            // Leaves all buffers null, so InitBuffers must succeed before StartAcquisition, whose
            // ClearAcquiredValues reads the buffer length.
            ReleaseBuffers();
        }

        /// <summary>
        /// Allocates the run buffer and the per-channel result arrays from the sizes taken in the
        /// constructor and returns false if any allocation throws.
        /// </summary>
        public bool InitBuffers()
        {
            try
            {
                // Setting Idle first clears an Error left by an earlier run, so StartAcquisition
                // will not refuse to start.
                _acqStatus = AcquisitionStatus.Idle;
                _allAcquiredValues = new uint[_totalNumberOfValuesToAcquire];
                _channelDigitalSums = new ulong[_frameLength];
                ChannelAverages = new uint[_frameLength];
                ChannelRmsds = new ulong[_frameLength];
                return true;
            }
            catch (Exception ex)
            {
                // The failure is reported three ways: Error status, the exception message in
                // InfoText and a status event.
                _acqStatus = AcquisitionStatus.Error;
                InfoText = ex.Message;
                RaiseAcquisitionStatusChanged(_acqStatus);
                return false;
            }
        }

        /// <summary>
        /// Drops the references so the large sample buffer can be collected; InitBuffers must run
        /// again before the next start.
        /// </summary>
        public void ReleaseBuffers()
        {
            _allAcquiredValues = null;
            _channelDigitalSums = null;
            ChannelAverages = null;
            ChannelRmsds = null;
        }

        /// <summary>
        /// Exceptions from the setup steps are thrown on the caller's thread, before any worker is
        /// started.
        /// </summary>
        public void StartAcquisition()
        {
            // A failed InitBuffers leaves Error, so the status is re-announced and nothing is
            // started.
            if (_acqStatus == AcquisitionStatus.Error)
            {
                RaiseAcquisitionStatusChanged(_acqStatus);
                return;
            }
            // Order matters: reset, settle each channel, fill the buffer with markers, program the
            // channel list to learn the actual frequency, then size the reads from that frequency.
            ResetModule();
            PreSetChannelsAndRange();           // read single values to settle channels
            ClearAcquiredValues();
            SetAdqAiChannelListAndFrequency();
            CalculateNotificationFramesCount();
            StartBackgroundWorker();
        }

        /// <summary>
        /// Resets the per-run counters before the worker starts, because CopyAcquiredValues and the
        /// loop end test depend on them starting at zero.
        /// </summary>
        private void StartBackgroundWorker()
        {
            _totalFramesAcquired = 0;
            _valueOffset = 0;
            _acqStatus = AcquisitionStatus.Busy;
            _isCanceledByUser = false;
            RaiseAcquisitionStatusChanged(_acqStatus);
            InfoText = "Acquisition started...";

            // The worker and its handlers are created once and reused; RunWorkerAsync throws
            // InvalidOperationException if the previous run is still busy.
            if (_worker == null)
            {
                _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                _worker.DoWork += Worker_DoWork;
                _worker.ProgressChanged += Worker_ProgressChanged;
                _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            }
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread: starts the driver's continuous read, loops until all
        /// requested frames are stored or the run is cancelled or fails, then sets the final status
        /// and stops the module.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            // Report progress to 'UI' thread
            var progressChangedInfo = new AcquisitionProgressChangedInfo { FramesAcquired = 0 };
            // Announces 0 % before the first read so listeners see the run begin.
            worker.ReportProgress(0, progressChangedInfo);

            // Exceptions thrown here are caught by BackgroundWorker and appear in
            // RunWorkerCompleted's e.Error, which the completion handler reports as Error.
            var adqError = AdqDriver.adqAIReadContinuousStart(_boardIndex, _moduleIndex,
                                                       _notifyAfterFrames, _totalNumberOfFramesToAcquire,
                                                       null, IntPtr.Zero);
            if (adqError != 0)
            {
                throw new ApplicationException(FormatFunctionWithErrorCode("adqAIReadContinuousStart", adqError));
            }

            // pin buffer addresses
            var allAcquiredValuesHandle = GCHandle.Alloc(_allAcquiredValues, GCHandleType.Pinned);
            var acquiredFramesPerNotifiationHandle = GCHandle.Alloc(_acquiredFramesPerNotification, GCHandleType.Pinned);

            do
            {
                // Cancellation is only noticed here, between reads, so a read already in progress
                // finishes first.
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    _acqStatus = AcquisitionStatus.Cancelled;
                    break;
                }

                uint lp_numberOfFramesReadout;
                adqError = AdqDriver.adqAIReadContinuous(_boardIndex, _moduleIndex,
                                   _frameLength, _notifyAfterFrames, _acquiredFramesPerNotification,
                                   true, out lp_numberOfFramesReadout);

                // A failed read ends the loop with Error; RunWorkerCompleted then skips the
                // statistics.
                if (adqError != 0)
                {
                    _acqStatus = AcquisitionStatus.Error;
                    break;
                }

                uint numberOfNewlyAcquiredFrames;
                // Caps the last chunk at what is still needed, e.g. 900 of 1000 frames stored and
                // 200 read gives 100, and the extra frames are dropped.
                if (_totalFramesAcquired + lp_numberOfFramesReadout <= _totalNumberOfFramesToAcquire)
                {
                    numberOfNewlyAcquiredFrames = lp_numberOfFramesReadout;
                }
                else
                {
                    numberOfNewlyAcquiredFrames = _totalNumberOfFramesToAcquire - _totalFramesAcquired;
                }

                _totalFramesAcquired += numberOfNewlyAcquiredFrames;

                // Appends only the counted frames, which keeps _valueOffset within the run buffer.
                CopyAcquiredValues(numberOfNewlyAcquiredFrames, _acquiredFramesPerNotification);

                // Report progress to 'UI' thread
                progressChangedInfo.FramesAcquired = _totalFramesAcquired;
                // For example 500 of 1000 frames gives 50, truncated to an int for ReportProgress.
                var progressPercentage = (double)_totalFramesAcquired / _totalNumberOfFramesToAcquire * 100;

                worker.ReportProgress((int)progressPercentage, progressChangedInfo);
            }
            while (_totalFramesAcquired != _totalNumberOfFramesToAcquire);

            // Only a run that left the loop still Busy counts as Ended; Cancelled and Error are
            // kept.
            if (_acqStatus == AcquisitionStatus.Busy)
            {
                _acqStatus = AcquisitionStatus.Ended;
            }

            acquiredFramesPerNotifiationHandle.Free();
            allAcquiredValuesHandle.Free();

            // Stops the module whichever way the loop ended.
            AdqDriver.adqStop(_boardIndex, _moduleIndex);
        }

        /// <summary>
        /// BackgroundWorker raises this through the synchronization context captured by
        /// RunWorkerAsync, so handlers run on the UI thread when the run was started from it.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var progressChangedArgs = new AcquisitionProgressChangedEventArgs
            {
                Percent = e.ProgressPercentage,
                FramesAcquired = ((AcquisitionProgressChangedInfo)e.UserState).FramesAcquired
            };

            AcquisitionProgressChanged?.Invoke(this, progressChangedArgs);
        }

        /// <summary>
        /// An exception from DoWork arrives here as e.Error and turns the status into Error; the
        /// statistics are computed only for Ended, before the final status event is raised.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _acqStatus = AcquisitionStatus.Error;
                InfoText = e.Error.Message;
            }
            InfoText = $"Acquisition ended, status: {_acqStatus.ToString()}";
            if (_acqStatus == AcquisitionStatus.Ended)
            {
                CalculateAdjustmentValues(_acqStatus);
            }
            RaiseAcquisitionStatusChanged(_acqStatus);
        }

        /// <summary>
        /// Zeroes the results, then sums, averages and RMSDs in that order, since each step reads
        /// the previous step's output.
        /// </summary>
        private void CalculateAdjustmentValues(AcquisitionStatus acqStatus)
        {
            if (acqStatus == AcquisitionStatus.Ended)
            {
                ClearChannelCalculations();
                CalculateChannelSums();
                CalculateChannelAverages();
                CalculateChannelsRMSDs();
            }
        }

        /// <summary>
        /// Adds each interleaved value to the sum of its position in the frame, e.g. with 2
        /// channels values 10, 20, 30, 40 give sums 40 and 60; the inner loop assumes the total is
        /// a whole number of frames.
        /// </summary>
        private void CalculateChannelSums()
        {
            for (var valueIndex = 0; valueIndex < _totalNumberOfValuesToAcquire;)
            {
                for (var channelIndex = 0; channelIndex < _frameLength; channelIndex++)
                {
                    var value = _allAcquiredValues[valueIndex];
                    _channelDigitalSums[channelIndex] += value;
                    valueIndex++;
                }
            }
        }

        /// <summary>
        /// Divides each sum by the frames actually stored, e.g. sum 40 over 2 frames gives 20.
        /// </summary>
        private void CalculateChannelAverages()
        {
            for (int channelIndex = 0; channelIndex < _frameLength; channelIndex++)
            {
                // Decimal division keeps full precision of the 64-bit sum before rounding to the
                // nearest integer.
                var channelAverage = (uint)Math.Round((decimal)_channelDigitalSums[channelIndex] / _totalFramesAcquired);
                ChannelAverages[channelIndex] = channelAverage;
            }
        }

        /// <summary>
        /// Accumulates, for each frame position, the square of the difference between its average
        /// and each of its samples into ChannelRmsds, then turns each sum into a root-mean-square
        /// value.
        /// </summary>
        private void CalculateChannelsRMSDs()
        {
            for (var valueIndex = 0; valueIndex < _totalNumberOfValuesToAcquire;)
            {
                for (var channelIndex = 0; channelIndex < _frameLength; channelIndex++)
                {
                    var cav = ChannelAverages[channelIndex];
                    var value = _allAcquiredValues[valueIndex];
                    var diff = cav - value;
                    var diffSquared = diff * diff;
                    ChannelRmsds[channelIndex] += diffSquared;
                    valueIndex++;
                }
            }
            // Divides by the requested frame count; ChannelRmsds holds sums until this call and
            // RMSDs after it.
            UpdateRmsdValues(ChannelRmsds, _totalNumberOfFramesToAcquire);
        }

        /// <summary>
        /// Replaces each accumulated sum in place with its rounded square root of sum over count.
        /// </summary>
        private void UpdateRmsdValues(ulong[] channelRmsds, uint numberOfValues)
        {
            for (int channelIndex = 0; channelIndex < _frameLength; channelIndex++)
            {
                var value = channelRmsds[channelIndex];
                channelRmsds[channelIndex] = CalculateRmsd(value, numberOfValues);
            }
        }

        /// <summary>
        /// Returns the rounded square root of the sum divided by the count, e.g. 400 over 4 gives
        /// 10; a count of 0 gives 0 instead of dividing.
        /// </summary>
        private static uint CalculateRmsd(ulong meanSquare, uint numberOfValues)
        {
            if (numberOfValues == 0)
            {
                return 0;
            }

            var rmsd = Math.Round(Math.Sqrt((double)meanSquare / numberOfValues));
            return (uint)rmsd;
        }

        /// <summary>
        /// Detaches the handlers attached by the constructor; it needs the same delegate instances
        /// to remove them.
        /// </summary>
        internal void RemoveAcquisitionEventHandlers(EventHandler<AcquisitionStatusChangedEventArgs> acquisitionStatusChanged,
                                                     EventHandler<AcquisitionProgressChangedEventArgs> acquisitionProgressChanged,
                                                     PropertyChangedEventHandler propertyChangedHandler)
        {
            AcquisitionStatusChanged -= acquisitionStatusChanged;
            AcquisitionProgressChanged -= acquisitionProgressChanged;
            PropertyChanged -= propertyChangedHandler;
        }

        /// <summary>
        /// Runs on whichever thread calls it: the caller's thread from InitBuffers or
        /// StartAcquisition, or the completion thread from RunWorkerCompleted.
        /// </summary>
        private void RaiseAcquisitionStatusChanged(AcquisitionStatus acqStatus)
        {
            var args = new AcquisitionStatusChangedEventArgs { AcqStatus = acqStatus };
            AcquisitionStatusChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Copies numberOfFrames frames from the per-read buffer into the run buffer at
        /// _valueOffset and advances the offset, e.g. 200 frames of 4 values move the offset from 0
        /// to 800.
        /// </summary>
        private unsafe static void CopyAcquiredValues(uint numberOfFrames, uint[] frames)
        {
            var length = numberOfFrames * _frameLength;
            fixed (uint* pValues = _allAcquiredValues)
            {
                // fixed pins the run buffer only for the copy; the caller must keep offset plus
                // length within its size.
                var pDest = pValues + _valueOffset;
                for (uint i = 0; i < length; i++)
                {
                    *pDest++ = frames[i];
                }
            }
            _valueOffset += length;
        }

        /// <summary>
        /// Resets the module through the driver and throws with the formatted error code if that
        /// fails.
        /// </summary>
        private void ResetModule()
        {
            var adqError = AdqDriver.adqResetModule(_boardIndex, _moduleIndex);
            if (adqError != 0)
            {
                throw new ApplicationException(FormatFunctionWithErrorCode("adqResetModule", adqError));
            }
            InfoText = $"Module {_moduleIndex} reset.";
        }

        /// <summary>
        /// For each selected channel, sets channel and range, waits, and takes throwaway single
        /// reads before the continuous acquisition begins.
        /// </summary>
        private void PreSetChannelsAndRange()
        {
            for (var n = 0; n < ChannelIndexes.Count; n++)
            {
                InfoText = $"Setting channel {ChannelIndexes[n]} to range {_rangeIndex}";
                var adqError = AdqDriver.adqAISetChannelAndRange(_boardIndex, _moduleIndex, ChannelIndexes[n], _rangeIndex);
                if (adqError != 0)
                {
                    throw new ApplicationException(FormatFunctionWithErrorCode("adqAISetChannelAndRange", adqError) + $" Channel {ChannelIndexes[n]}, range {_rangeIndex}.");
                }

                // Blocks the calling thread 100 ms per channel after switching.
                System.Threading.Thread.Sleep(100);

                InfoText = $"Reading 10 single values from channel {ChannelIndexes[n]}, range {_rangeIndex}";
                // The ten values read here are discarded; only a driver error matters.
                for (var m = 0; m < 10; m++)
                {
                    var value = (uint)0;
                    adqError = AdqDriver.adqReadSingle(_boardIndex, _moduleIndex, out value);
                    if (adqError != 0)
                    {
                        throw new ApplicationException(FormatFunctionWithErrorCode("adqReadSingle", adqError) + $" Channel {ChannelIndexes[n]}.");
                    }
                }
            }
        }

        /// <summary>
        /// The driver returns the frequency it can actually reach, which may differ from the
        /// desired one and is what the read sizing uses.
        /// </summary>
        private void SetAdqAiChannelListAndFrequency()
        {
            uint adqError;
            double actualFrequency;
            adqError = AdqDriver.adqAISetChannelListAndFrequency(_boardIndex, _moduleIndex,
                                                       _adqAiChannelList, (uint)_adqAiChannelList.Length,
                                                       _desiredSampleFrequency, out actualFrequency);
            if (adqError != 0)
            {
                throw new ApplicationException(FormatFunctionWithErrorCode("adqAISetChannelListAndFrequency", adqError));
            }
            SetActualSampleFrequency(actualFrequency);
            InfoText = $"Module {_moduleIndex} channel list initialized, channels: {_frameLength}, sample frequency: {actualFrequency} Hz.";
        }

        /// <summary>
        /// Frames per read are the actual frequency divided by five, truncated, e.g. 1000 Hz gives
        /// 200 frames, or 800 values with 4 channels; a frequency under 5 Hz gives 0.
        /// </summary>
        private void CalculateNotificationFramesCount()
        {
            _notifyAfterFrames = (uint)(_actualSampleFrequency / _notificationsPerSecond);
            // The per-read buffer is reallocated only when missing or when the needed size
            // changed.
            if ((_acquiredFramesPerNotification == null) || (_numberOfValuesPerNotification != _notifyAfterFrames * _frameLength))
            {
                _numberOfValuesPerNotification = _notifyAfterFrames * _frameLength;
                _acquiredFramesPerNotification = new uint[_numberOfValuesPerNotification];
            }
        }

        /// <summary>
        /// Writes the code as eight hex digits, e.g. 5 gives 0x00000005.
        /// </summary>
        private string FormatFunctionWithErrorCode(string functionName, uint adqError)
        {
            return $"Acquisition error: Function {functionName} returned error number 0x{adqError:X8}";
        }

        /// <summary>
        /// PropertyChanged is raised only when the value actually changes.
        /// </summary>
        private void SetActualSampleFrequency(double frequency)
        {
            if (_actualSampleFrequency != frequency)
            {
                _actualSampleFrequency = frequency;
                RaisePropertyChanged(() => ActualSampleFrequency);
            }
        }

        public double ActualSampleFrequency
        {
            get { return _actualSampleFrequency; }
        }

        /// <summary>
        /// Does nothing before the first start; otherwise requests cancellation and arms the
        /// fallback stop timer.
        /// </summary>
        public void CancelAcquisition()
        {
            if (_worker != null)
            {
                _worker.CancelAsync();
                InitDispatcherTimer();
            }
        }

        /// <summary>
        /// The timer is created once and restarted on later cancels; the flag limits arming to once
        /// per run.
        /// </summary>
        private void InitDispatcherTimer()
        {
            if (_isCanceledByUser)
                return;
            _isCanceledByUser = true;

            if (_dispatcherTimer == null)
            {
                _dispatcherTimer = new DispatcherTimer();
                _dispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
                // One second: days, hours, minutes, seconds.
                _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            }
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// Fires once, on the dispatcher thread that created the timer, and stops the module only
        /// if the worker has not finished yet.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            _dispatcherTimer.Stop();
            if (_acqStatus == AcquisitionStatus.Busy)
            {
                AdqDriver.adqStop(_boardIndex, _moduleIndex);
            }
        }

        /// <summary>
        /// Zeroing is needed because sums and RMSDs are accumulated with += into arrays kept from
        /// the previous run.
        /// </summary>
        private void ClearChannelCalculations()
        {
            for (int i = 0; i < _frameLength; i++)
            {
                _channelDigitalSums[i] = 0;
                ChannelAverages[i] = 0;
                ChannelRmsds[i] = 0;
            }
        }

        /// <summary>
        /// Fills every slot with uint.MaxValue, so any slot not written by CopyAcquiredValues keeps
        /// that marker.
        /// </summary>
        private void ClearAcquiredValues()
        {
            for (int i = 0; i < _allAcquiredValues.Length; i++)
            {
                _allAcquiredValues[i] = uint.MaxValue;
            }
        }

        /// <summary>
        /// MvvmLight's Set raises PropertyChanged only when the text differs.
        /// </summary>
        public string InfoText
        {
            get { return _infoText; }
            set { Set(() => InfoText, ref _infoText, value); }
        }
    }
}
