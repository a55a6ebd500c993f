/*
 * Models one analog input module of a board. It builds the driver channel list that marks the
 * chosen channels with a single range, queries each channel's maximum sample frequency, and holds
 * the sample settings. Calibration data lives in one AdjustmentSegment per user adjustment key.
 * InitAdjustmentData must run before any adjustment-forwarding member, because all of them
 * dereference the selected segment. An acquisition runs in this order: InitAcquisition, then
 * StartAcquisition, then UpdateAcquiredValues to copy averages and RMSDs into the segment, then
 * CleanupAcquisition. Status and property changes raised by the Acquisition are relayed back
 * through this module.
 */
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;
using WelmeNo.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelmeNo.Models
{
    public class AiModule : AnalogModule
    {
        public event EventHandler<AcquisitionStatusChangedEventArgs> AcquisitionStatusChanged;

        /// <summary>
        /// Created on first use with NumberOfChannels entries and reused afterwards. Every
        /// InitChannelList call clears all entries before marking the new selection, so nothing
        /// carries over from an earlier selection.
        /// </summary>
        private ADQAIChannel[] _channelList = null;
        /// <summary>
        /// Filled once from the driver. A channel whose query fails is left out, so the list can be
        /// shorter than NumberOfChannels and its positions then no longer match channel numbers.
        /// </summary>
        private List<double> _maximumSampleFrequencies = new List<double>();
        private List<AdjustmentSegment> _adjSegments = null; //one segment per calibration type
        /// <summary>
        /// Null until InitAdjustmentData runs.
        /// </summary>
        private AdjustmentSegment _selectedAdjSegment;
        private Acquisition _acquisition;
        private uint _frameLength;
        private double _desiredSampleFrequency;
        private double _actualSampleFrequency;
        private uint _numberOfFrames;

        public AiModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQAIModuleInfo aiModuleInfo) : base(board, moduleIndex, ref moduleInfo) 
        {
            NumberOfChannels = aiModuleInfo.NumberOfChannels;
            SharedDataRate = aiModuleInfo.SharedDataRate;
            RangeInfoPerChannel = aiModuleInfo.RangeInfoPerChannel;
            // NumberOfRanges is set before the ranges are added.
            SetAnalogModuleInfo(aiModuleInfo.NumberOfRanges);

            _desiredSampleFrequency = AdjustmentCommon.DefaultSampleFrequency;
            _actualSampleFrequency = 0;
            _numberOfFrames = AdjustmentCommon.DefaultNumberOfFrames;

            // Ranges are added in driver order, so ModuleRanges[i] describes range index i.
            // GetInfoTextSetRange and UpdateAcquiredValues depend on this when they index
            // ModuleRanges by range index.
            for (uint i = 0; i < aiModuleInfo.NumberOfRanges; i++)
            {
                ADQAIRange range = aiModuleInfo.Ranges[i];
                AddAnalogRange(i, range.DigitalMin, range.DigitalMax, range.PhysicalUnit, range.PhysicalMin, range.PhysicalMax);
            }

            InitMaximumSampleFrequencies();
        }

        private void InitMaximumSampleFrequencies()
        {
            uint retval;
            for (uint i = 0; i < NumberOfChannels; i++)
            {
                double maximumSampleFrequency;
                // The driver call takes 1-based channel numbers, hence i + 1, while the rest of
                // this class uses 0-based channel indexes.
                retval = AdqDriver.adqGetMaximumSampleFrequency(_boardIndex, _moduleIndex, (i + 1), out maximumSampleFrequency);
                if (retval == AdqDriver.ADQ_EOK)
                {
                    _maximumSampleFrequencies.Add(maximumSampleFrequency);
                }
            }
        }

        public List<double> MaximumSampleFrequencies { get { return _maximumSampleFrequencies; } }

        public uint NumberOfChannels { get; }
        public bool SharedDataRate { get; }
        public bool RangeInfoPerChannel { get; }

        public uint FrameLength
        {
            get
            {
                return _frameLength;
            }
            set
            {
                if (_frameLength != value)
                {
                    _frameLength = value;
                    RaisePropertyChanged(() => FrameLength);
                }
            }
        }

        /// <summary>
        /// Unlike the other settings, this setter raises no PropertyChanged notification.
        /// </summary>
        public double DesiredSampleFrequency
        {
            get
            {
                return _desiredSampleFrequency;
            }
            set
            {
                if (_desiredSampleFrequency != value)
                {
                    _desiredSampleFrequency = value;
                }
            }
        }

        public double ActualSampleFrequency
        {
            get
            {
                return _actualSampleFrequency;
            }
            set
            {
                if (_actualSampleFrequency != value)
                {
                    _actualSampleFrequency = value;
                    RaisePropertyChanged(() => ActualSampleFrequency);
                }
            }
        }

        public uint NumberOfFrames
        {
            get
            {
                return _numberOfFrames;
            }
            set
            {
                if (_numberOfFrames != value)
                {
                    _numberOfFrames = value;
                    RaisePropertyChanged(() => NumberOfFrames);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the value is valid, otherwise the message to show. For
        /// example, 0 fails the first check, and anything above ClockMaxFrequencyHz fails the
        /// second.
        /// </summary>
        internal string ValidateDesiredSampleFrequency(double frequency)
        {
            string retval = string.Empty;
            if (frequency <= 0)
            {
                retval = "The sample frequency must be greater than 0";
            }
            else if (frequency > ClockMaxFrequencyHz)
            {
                retval = "The sample frequency cannot be greater than the maximum frequency";
            }

            return retval;
        }

        /// <summary>
        /// An empty string means valid; only 0 is rejected.
        /// </summary>
        internal string ValidateNumberOfFrames(uint numFrames)
        {
            string retval = string.Empty;
            if (numFrames == 0)
            {
                retval = "The number of frames must be greater than 0";
            }

            return retval;
        }

        /// <summary>
        /// An empty selection sets ErrorText and returns before any driver call. Otherwise the
        /// channel list is sent to the driver with a frequency of 0, the returned value is
        /// discarded, and one single read follows. The outcome is reported only through InfoText or
        /// ErrorText.
        /// </summary>
        internal void ActivateRangeForSelectedChannels(uint rangeIndex, List<uint> channelIndexes)
        {
            uint retval;
            uint numberOfChsSelected = (uint)channelIndexes.Count;
            if (numberOfChsSelected == 0)
            {
                ErrorText = "The channel list is empty. At least one channel must be selected.";
                return;
            }

            InitChannelList(rangeIndex, channelIndexes);

            // Setup the channel list and sample rate
            retval = AdqDriver.adqAISetChannelListAndFrequency(_boardIndex, _moduleIndex, _channelList, (uint)_channelList.Length, 0, out _);
            if (retval == AdqDriver.ADQ_EOK)
            {
                // One slot per selected channel.
                uint[] buffer = new uint[numberOfChsSelected];

                retval = AdqDriver.adqAIReadSingle(
                    _boardIndex,
                    _moduleIndex,
                    this._frameLength,
                    buffer);
                if (retval == AdqDriver.ADQ_EOK)
                {
                    InfoText = GetInfoTextSetRange(rangeIndex, channelIndexes);
                }
                else
                {
                    SetErrorText("adqAIReadSingle", retval);
                }
            }
            else
            {
                SetErrorText("adqAISetChannelListAndFrequency", retval);
            }
        }

        /// <summary>
        /// For example, channels [0, 3] give "Set Range 2, … for:", then "  - channel 0", then "  -
        /// channel 3". Only the last line has no trailing newline. The list must not be empty
        /// because the last element is read directly; the caller checks this first.
        /// </summary>
        private string GetInfoTextSetRange(uint rangeIndex, List<uint> channelIndexes)
        {
            string text = string.Format("Set {0} for:", ModuleRanges[(int)rangeIndex].RangeDisplayText) + Environment.NewLine;
            for (int i = 0; i < channelIndexes.Count - 1; i++)
            {
                text += "  - channel " + channelIndexes[i].ToString() + Environment.NewLine;
            }
            text += "  - channel " + channelIndexes[channelIndexes.Count - 1].ToString();
            return text;
        }

        /// <summary>
        /// Channel indexes are 0-based positions in the array, so an index of NumberOfChannels or
        /// more throws IndexOutOfRangeException. A duplicate index simply marks the same entry
        /// twice.
        /// </summary>
        private void InitChannelList(uint rangeIndex, List<uint> channelIndexes)
        {
            if (_channelList == null)
            {
                _channelList = new ADQAIChannel[NumberOfChannels];
            }

            ResetChannelList();

            foreach (uint chIndex in channelIndexes)
            {
                _channelList[chIndex].AcquireChannel = true;
                _channelList[chIndex].RangeIndex = rangeIndex;
            }
        }

        private void ResetChannelList()
        {
            for (int i = 0; i < NumberOfChannels; i++)
            {
                _channelList[i].AcquireChannel = false;
                _channelList[i].RangeIndex = 0;
            }
        }

        /// <summary>
        /// A segment is looked up by adjustment key and reused, so values acquired for a key are
        /// kept across switches between adjustments.
        /// </summary>
        public void InitAdjustmentData(KeyValuePair<uint, string> userAdjustment)
        {
            if (_adjSegments == null)
            {
                _adjSegments = new List<AdjustmentSegment>();
            }
            _selectedAdjSegment = InitAdjustmentSegment(userAdjustment, NumberOfChannels, NumberOfRanges);
        }

        public bool EepromValuesInitialized
        {
            get { return _selectedAdjSegment.EepromValuesInitialized; }
            set { _selectedAdjSegment.EepromValuesInitialized = value; }
        }

        private AdjustmentSegment InitAdjustmentSegment(KeyValuePair<uint, string> userAdjustment, uint numberOfChannels, uint numberOfRanges)
        {
            // Only the key is compared; the display string is ignored.
            var result = _adjSegments.FirstOrDefault(seg => seg.Adjustment.Key == userAdjustment.Key);
            if (result == null)
            {
                result = new AdjustmentSegment(userAdjustment, numberOfChannels, numberOfRanges);
                _adjSegments.Add(result);
            }
            return result;
        }

        internal void SetAcquiredValuesToUnadjusted(uint moduleIndex, uint channelIndex, uint selectedRangeIndex)
        {
            _selectedAdjSegment.SetAcquiredValuesToUnadjusted(moduleIndex, channelIndex, selectedRangeIndex);
        }

        internal void SetAiAdjustmentValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType[] adjValueTypes, uint selectedRangeIndex)
        {
            _selectedAdjSegment.SetAiAdjustmentValues(adjustmentIoData, adjValueTypes, selectedRangeIndex);
        }

        internal void ReloadAiAdjustmentValues(AdjustmentValueType[] adjValueTypes, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _selectedAdjSegment.ReloadAiAdjustmentValues(adjValueTypes, moduleIndex, channelIndex, rangeIndex);
        }

        internal AdjustmentIoData GetAiAdjustmentValues(AdjustmentValueType adjValueType, uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            return _selectedAdjSegment.GetAiAdjustmentValues(adjValueType, moduleIndex, channelIndex, rangeIndex);
        }

        internal void ReloadOriginalEepromValuesToAcquisition(uint moduleIndex, uint channelIndex, uint rangeIndex)
        {
            _selectedAdjSegment.ReloadOriginalEepromValuesToAcquisition(moduleIndex, channelIndex, rangeIndex);
        }

        public AcquisitionStatus AcquisitionStatus { get; private set; }

        /// <summary>
        /// The old handlers are unsubscribed from this module and from any previous Acquisition
        /// before subscribing again. This way repeated calls do not attach the same handler twice.
        /// Returns the result of InitBuffers.
        /// </summary>
        public bool InitAcquisition(AnalogModuleRange analogRange, List<uint> chItems, EventHandler<AcquisitionStatusChangedEventArgs> acquisitionStatusChanged, EventHandler<AcquisitionProgressChangedEventArgs> acquisitionProgressChanged)
        {
            InitChannelList(analogRange.RangeIndex, chItems);
            AcquisitionSettings acqSettings = new AcquisitionSettings(this, analogRange, _channelList, chItems);
            RemoveAcquisitionEventHandlers(acquisitionStatusChanged, acquisitionProgressChanged);
            AcquisitionStatusChanged += acquisitionStatusChanged;
            _acquisition = new Acquisition(acqSettings, OnAcquisitionStatusChanged, acquisitionProgressChanged, OnAcquisitionPropertyChanged);
            return _acquisition.InitBuffers();
        }

        /// <summary>
        /// Only the buffers are released; _acquisition stays assigned, so a later StartAcquisition
        /// would reuse it.
        /// </summary>
        public void CleanupAcquisition()
        {
            _acquisition?.ReleaseBuffers();
        }

        public void RemoveAcquisitionEventHandlers(
            EventHandler<AcquisitionStatusChangedEventArgs> acquisitionStatusChanged,
            EventHandler<AcquisitionProgressChangedEventArgs> acquisitionProgressChanged)
        {
            AcquisitionStatusChanged -= acquisitionStatusChanged;
            _acquisition?.RemoveAcquisitionEventHandlers(OnAcquisitionStatusChanged, acquisitionProgressChanged, OnAcquisitionPropertyChanged);
        }

        /// <summary>
        /// The status is stored before subscribers are notified, so a handler that reads
        /// AcquisitionStatus sees the new value. The original sender is passed through unchanged.
        /// </summary>
        private void OnAcquisitionStatusChanged(object sender, AcquisitionStatusChangedEventArgs e)
        {
            AcquisitionStatus = e.AcqStatus;
            AcquisitionStatusChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Mirrors only the InfoText and ActualSampleFrequency changes. Because the names are
        /// string literals, renaming those properties on Acquisition would silently stop the
        /// mirroring.
        /// </summary>
        private void OnAcquisitionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "InfoText":
                    InfoText = _acquisition.InfoText;
                    break;
                case "ActualSampleFrequency":
                    ActualSampleFrequency = _acquisition.ActualSampleFrequency;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Requires InitAcquisition first, otherwise _acquisition is null. NominalDigital is set
        /// before the start.
        /// </summary>
        public void StartAcquisition(uint nominalDigital)
        {
            _acquisition.NominalDigital = nominalDigital;
            _acquisition.StartAcquisition();
        }

        internal void UpdateAcquiredValues(AdjustmentMethod adjMethod, AdjustmentPart adjustmentPart, uint nominalDigitalCurrentPoint, uint nominalDigitalOtherPoint, uint selectedRangeIndex)
        {
            // The range is looked up by index in ModuleRanges, then the acquisition's channel
            // results are copied into the segment before the segment computes its values.
            _selectedAdjSegment.Range = ModuleRanges[(int)selectedRangeIndex];
            _selectedAdjSegment.ChannelIndexes = _acquisition.ChannelIndexes;
            _selectedAdjSegment.ChannelAverages = _acquisition.ChannelAverages;
            _selectedAdjSegment.ChannelRmsds = _acquisition.ChannelRmsds;
            _selectedAdjSegment.UpdateAcquiredValues(adjMethod, adjustmentPart, _moduleIndex, nominalDigitalCurrentPoint, nominalDigitalOtherPoint, selectedRangeIndex);
        }

        /// <summary>
        /// Like StartAcquisition, this requires a prior InitAcquisition.
        /// </summary>
        public void CancelAcquisition()
        {
            _acquisition.CancelAcquisition();
        }

        internal string GetDriverAdjustmentValuesChangedText(int stringIndent)
        {
            return _selectedAdjSegment.GetDriverAdjustmentValuesChangedText(stringIndent, _moduleIndex);
        }
    }
}
