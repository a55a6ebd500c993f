/*
 * Runs the window for adjusting one analog-input module. The user picks a range, the channels, an
 * adjustment method and nominal upper and lower points, then runs one or two acquisitions whose
 * results fill a per-channel grid next to the driver and EEPROM values. The constructor wires the
 * module, commands, messenger subscriptions, channel items and grid rows, then starts an EEPROM
 * read on a worker task; when that read succeeds it selects the first range. Selecting a range
 * refreshes the labels, nominal values, property list and grid. A run advances through
 * StartAcquisition and the module's status events, which move _adjPointIndex to the second point
 * for TwoPoints. Closing asks whether unsaved adjustments are written or discarded, then detaches
 * every handler.
 */
using WelmeNo.Messages;
using WelmeNo.Models;
using WelmeNo.Utility;
using WelmeNo.ViewModels.ListView;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// IDataErrorInfo is served from the inherited _errorInfo map. The text setters add or remove
    /// entries through UpdateErrorInfo, bindings read them through the indexer, and
    /// CheckErrorInfoIsEmpty refuses to start an adjustment while any entry remains.
    /// </summary>
    public class AnalogInputAdjustmentViewModel : AdjustmentViewModel, IDataErrorInfo
    {
        #region constants

        /// <summary>
        /// The tab at this index is selected when an acquisition ends with AcquisitionStatus.Error,
        /// so the user lands on the info output.
        /// </summary>
        private const int _tabItemIndexInfo = 1;

        #endregion constants

        #region private fields

        /// <summary>
        /// The module being adjusted. Every command, property and handler here reads or changes its
        /// state. Its PropertyChanged is subscribed in the constructor and removed in
        /// RemoveEventHandlersFromAiModule.
        /// </summary>
        private readonly AiModule _aiModule;

        /// <summary>
        /// The nominal points are held in both physical and digital form. The text fields keep what
        /// the user typed, even when it is invalid. The physical doubles change only after a typed
        /// value passes validation. The digital fields follow every assignment, but they reach
        /// _selectedRange only when they differ from the other point.
        /// </summary>
        private double _nominalPhysicalUpper;
        private string _nominalPhysicalUpperText;
        private uint _nominalDigitalUpper;
        private double _nominalPhysicalLower;
        private string _nominalPhysicalLowerText;
        private uint _nominalDigitalLower;

        /// <summary>
        /// Kept as raw text, so a binding can show an invalid entry next to its error while the
        /// module keeps its last valid value.
        /// </summary>
        private string _desiredSampleFrequencyText;
        private string _numberOfFrames;

        /// <summary>
        /// Starts at the first entry of AdqCommon.AdjustmentMethods. Its key decides the starting
        /// point index, the number of steps shown to the user, and whether a second acquisition
        /// follows the first.
        /// </summary>
        private KeyValuePair<AdjustmentMethod, string> _selectedAdjustmentMethod = AdqCommon.AdjustmentMethods[0];

        /// <summary>
        /// Null until the initial EEPROM read succeeds and selects ModuleRanges[0]. While it is
        /// null, most commands cannot execute, the nominal and frequency setters return early, and
        /// the range rows of the property list are cleared.
        /// </summary>
        private AnalogModuleRange _selectedRange;

        private int _selectedTabItemIndex;

        /// <summary>
        /// Both values come only from OnAcquisitionProgressChanged. UpdateAcquisitionStatus resets
        /// the percent to 0 when an acquisition ends.
        /// </summary>
        private uint _framesAcquired;
        private int _progressPercent;

        /// <summary>
        /// Idle or Busy. It is set to Busy in InitAcquisitionSettings and back to Idle when a run
        /// ends, is cancelled, fails or cannot be prepared. RaiseUpdatedStatus must follow each
        /// change, or the command buttons keep their old enabled state.
        /// </summary>
        private AdjustmentStatus _adjustmentStatus;

        /// <summary>
        /// Created on the first adjustment and then reused. It carries the run's channel list and
        /// the current point's values into the input dialog. After the dialog it is read back for
        /// IsCancelled and UpdatedDigitalValue. Closing and the error paths use its ChannelIndexes
        /// to restore the EEPROM values.
        /// </summary>
        private InputAiDTO _inputAiDTO;
        /// <summary>
        /// 0 is the upper point and 1 the lower point. It indexes AdjustmentPointNames and
        /// AdjusmentParts. GetStartPointIndex sets it at the start of a run, and it is incremented
        /// once between the two TwoPoints acquisitions.
        /// </summary>
        private int _adjPointIndex;
        #endregion private fields

        #region commands

        /// <summary>
        /// Bound with the window as parameter. It has no CanExecute, so RaiseUpdatedStatus leaves
        /// it alone.
        /// </summary>
        public RelayCommand<IClosable> CloseWindowCommand { get; private set; }

        public RelayCommand SetChannelsAndRangeCommand { get; private set; }

        public RelayCommand SelectAllCommand { get; private set; }

        public RelayCommand SelectNoneCommand { get; private set; }

        public RelayCommand SelectInvertCommand { get; private set; }

        public RelayCommand OpenAdjustmentFileCommand { get; private set; }

        public RelayCommand SaveAdjustmentToFileCommand { get; private set; }

        public RelayCommand StartNewAdjustmentCommand { get; private set; }

        public RelayCommand StopAcquisitionCommand { get; private set; }

        public RelayCommand ApplyAcquisitionValuesCommand { get; private set; }

        public RelayCommand WriteDriverValuesToEepromCommand { get; private set; }

        public RelayCommand DiscardAcquisitionValuesCommand { get; private set; }

        public RelayCommand ReloadProgramStartValuesCommand { get; private set; }

        public RelayCommand ReloadEepromValuesCommand { get; private set; }

        public RelayCommand LoadFactoryAdjustmentValuesCommand { get; private set; }

        public RelayCommand OpenAppHelpFileCommand { get; private set; }

        #endregion commands

        /// <summary>
        /// The module's name/value rows. They are added once in InitModulePropertiesItems, and
        /// later changes edit the Value of existing items found by ItemId, so the row order never
        /// changes.
        /// </summary>
        public ObservableCollection<NameValueItem> ModuleProperties { get; } = new ObservableCollection<NameValueItem>();

        /// <summary>
        /// Two text columns followed by one value column per channel. Each value column binds by
        /// path to that channel's cell in a MeasuredItemRowViewModel.
        /// </summary>
        public ColumnsDescriptions MeasuredItemsColumnsDescriptions { get; private set; } = new ColumnsDescriptions();

        /// <summary>
        /// Rows for the acquisition, driver and EEPROM groups. Each row holds one cell per channel,
        /// so a channel index doubles as the cell index.
        /// </summary>
        public ObservableCollection<MeasuredItemRowViewModel> LvMeasuredItemRows { get; private set; } =
            new ObservableCollection<MeasuredItemRowViewModel>();

        /// <summary>
        /// The call order matters. The rows must exist before InitDataGridValuesForSelectedRange or
        /// the message handlers write to them. SelectedUserAdjustment must be set before
        /// InitAdjustmentData reads it. The EEPROM read is started last on a worker task, so the
        /// constructor returns before SelectedRange is set.
        /// </summary>
        public AnalogInputAdjustmentViewModel(AdjustmentIO adjustmentIo, AiModule aiModule) : base(adjustmentIo)
        {
            _aiModule = aiModule;
            adjustmentIo.SetModule(aiModule);
            LabelContentUpperValue = AdjustmentCommon.AdjustmentPointNameUpper;
            LabelContentLowerValue = AdjustmentCommon.AdjustmentPointNameLower;

            // "0.######" prints up to six decimals with no trailing zeros in the current culture.
            // For example, 1000.5 shows as "1000.5" and 1000 shows as "1000".
            _desiredSampleFrequencyText = $"{aiModule.DesiredSampleFrequency:0.######}";
            // Stays empty until the module raises ActualSampleFrequency. Editing the desired
            // frequency clears it again.
            ActualSampleFrequencyText = string.Empty;
            _numberOfFrames = aiModule.NumberOfFrames.ToString();

            InitCommands();
            RegisterMessages();

            // Creates one checkable item per module channel before the property list and grid,
            // which also size themselves by NumberOfChannels.
            InitChannelItemViewModels();
            DetectSupportedUserAdjustments();

            // Must run after DetectSupportedUserAdjustments, because it passes the user adjustment
            // that the detection selected.
            InitAdjustmentData();

            // Subscribed after InitAdjustmentData, so changes made during that setup raise no
            // handler calls here.
            _aiModule.PropertyChanged += OnAiModulePropertyChanged;

            InitModulePropertiesItems();

            InitMeasuredItemsViewModels();

            // Load adjustment values and initialize SelectedRange
            ReadInitialAdjustmentValuesFromEepromAsync(AdqCommon.InvalidIndex);
        }

        /// <summary>
        /// Both handlers write into the grid rows. The registrations stay until OnWindowClosing
        /// calls Messenger.Default.Unregister(this).
        /// </summary>
        private void RegisterMessages()
        {
            Messenger.Default.Register<AdjustmentDataUpdatedMessage>(this, OnAdjustmentDataUpdatedMessageReceived);
            Messenger.Default.Register<AcquiredValuesUpdatedMessage>(this, OnAcquiredValuesUpdatedMessageReceived);
        }

        /// <summary>
        /// Assigning the module's own selection back to SelectedUserAdjustment hits the setter's
        /// equal-key check and returns at once. So this step only raises no change and triggers no
        /// reload.
        /// </summary>
        private void DetectSupportedUserAdjustments()
        {
            _aiModule.DetectSupportedUserCalibrations();
            InitBootAdjustmentIds(_aiModule.UserAdjustments);
            SelectedUserAdjustment = _aiModule.SelectedUserAdjustment;
        }

        /// <summary>
        /// Carries a whole set of values for one channel plus a value type. The overload it calls
        /// decides between the acquisition, driver and EEPROM rows.
        /// </summary>
        private void OnAdjustmentDataUpdatedMessageReceived(AdjustmentDataUpdatedMessage obj)
        {
            UpdateMeasuredItemsValues(obj.AdjustmentIoData, obj.AdjValueType);
        }

        /// <summary>
        /// Carries a single acquired point for one channel. The overload it calls fills only the
        /// upper or only the lower acquisition rows.
        /// </summary>
        private void OnAcquiredValuesUpdatedMessageReceived(AcquiredValuesUpdatedMessage obj)
        {
            UpdateMeasuredItemsValues(obj.AcquiredValues);
        }

        /// <summary>
        /// While a run is busy, the user must confirm closing. Yes cancels a running acquisition
        /// and restores the EEPROM values of the run's channels; No keeps the window open. Next,
        /// the unsaved-change check can also keep it open. Only after both checks pass are the
        /// messenger registrations, module handlers and property handler removed and the module's
        /// adjustment id reset to its start id. A cancelled close leaves every subscription in
        /// place.
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (_adjustmentStatus == AdjustmentStatus.Busy)
            {
                if (DialogProvider.ShowConfirmationMessage("The adjustment is not completed. Do you want to close the window?") == MessageBoxResult.Yes)
                {
                    if (_aiModule.AcquisitionStatus == AcquisitionStatus.Busy)
                    {
                        _aiModule.CancelAcquisition();
                    }

                    // _inputAiDTO is set whenever the status is Busy, so its channel list is
                    // available.
                    ResetAdjustmentChannelsWithEepromValues(_inputAiDTO.ChannelIndexes);
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }

            // False means the user chose Cancel in the change dialog, so the window stays open
            // with its state untouched.
            if (!IsUserAdjustmentUnchanged())
            {
                e.Cancel = true;
                return;
            }

            Messenger.Default.Unregister(this);

            RemoveEventHandlersFromAiModule();

            RemovePropertyChangedEventHandler();

            _aiModule.SetAdjustmentIdToIdOnStart();
        }

        /// <summary>
        /// Returns true when nothing changed, or when the user chose Yes (write to EEPROM) or No
        /// (reload from EEPROM). Any other dialog result returns false. The Yes branch starts
        /// WriteDriverValuesToEeprom, which does its work on a worker task, and returns true
        /// without waiting for it.
        /// </summary>
        private bool IsUserAdjustmentUnchanged()
        {
            var adjustmentsChangedText = GetModuleAdjustmentChangedText();
            var saveIsCompleted = string.IsNullOrEmpty(adjustmentsChangedText);
            if (!saveIsCompleted)
            {
                var result = DialogProvider.ShowConfirmationCancelMessage("The following values have changed:" + Environment.NewLine +
                                                                           adjustmentsChangedText + Environment.NewLine +
                                                                           "Do you want to write the values to the EEPROM?");
                if (result == MessageBoxResult.Yes)
                {
                    // The boot adjustment id is set before the write.
                    // WriteDriverValuesToEepromAsync sets it again inside its task.
                    SetDefaultAdjustmentIdOnBoot(_aiModule.AdjustmentOnBoot);

                    WriteDriverValuesToEeprom(_selectedRange.RangeIndex);

                    saveIsCompleted = true;
                }
                else if (result == MessageBoxResult.No)
                {
                    // On No, the EEPROM values replace the edits, the adjustment id returns to its
                    // start value, and EepromValuesInitialized is cleared. A later
                    // SelectedUserAdjustment change then reads the EEPROM again instead of only
                    // refreshing the grid.
                    ReloadAdjustmentFromEeprom();

                    _aiModule.SetAdjustmentIdToIdOnStart();

                    _aiModule.EepromValuesInitialized = false;

                    saveIsCompleted = true;
                }
            }

            return saveIsCompleted;
        }

        /// <summary>
        /// Joins the driver-level change text with the module change text for the boot adjustment.
        /// The result is empty only when both parts are empty or null, which the caller treats as
        /// nothing to save.
        /// </summary>
        private string GetModuleAdjustmentChangedText()
        {
            var initText = _aiModule.GetDriverAdjustmentValuesChangedText(AdjustmentLevelType.Initial);
            var moduleText = GetModuleAdjustmentChangedText(_aiModule.AdjustmentOnBoot);
            return initText + moduleText;
        }

        /// <summary>
        /// Detaches PropertyChanged and the status and progress handlers that InitAcquisition
        /// received, then lets the module clean up its acquisition.
        /// </summary>
        private void RemoveEventHandlersFromAiModule()
        {
            _aiModule.PropertyChanged -= OnAiModulePropertyChanged;
            _aiModule.RemoveAcquisitionEventHandlers(OnAcquisitionStatusChanged, OnAcquisitionProgressChanged);
            _aiModule.CleanupAcquisition();
        }

        #region init methods

        /// <summary>
        /// Most data-changing commands share CanExecuteOnIdleCommand, which needs Idle status and a
        /// selected range. Set channels and range uses the same test. The selection commands need
        /// only a range, Stop needs Busy status, and Close and help have no condition.
        /// RaiseUpdatedStatus must list any command added here that has a condition.
        /// </summary>
        private void InitCommands()
        {
            CloseWindowCommand = new RelayCommand<IClosable>(CloseWindowExecute);
            SetChannelsAndRangeCommand = new RelayCommand(SetChannelsAndRangeExecute, CanSetChannelsAndRangeExecute);
            SelectAllCommand = new RelayCommand(SelectAllExecute, CanSelectAllExecute);
            SelectNoneCommand = new RelayCommand(SelectNoneExecute, CanSelectNoneExecute);
            SelectInvertCommand = new RelayCommand(SelectInvertExecute, CanSelectInvertExecute);
            OpenAdjustmentFileCommand = new RelayCommand(OpenAdjustmentFileExecute, CanExecuteOnIdleCommand);
            SaveAdjustmentToFileCommand = new RelayCommand(SaveAdjustmentToFileExecute, CanExecuteOnIdleCommand);
            StartNewAdjustmentCommand = new RelayCommand(StartNewAdjustmentExecute, CanExecuteOnIdleCommand);
            StopAcquisitionCommand = new RelayCommand(StopAcquisitionExecute, CanStopAcquisitionExecute);
            ApplyAcquisitionValuesCommand = new RelayCommand(ApplyAcquisitionValuesExecute, CanExecuteOnIdleCommand);
            WriteDriverValuesToEepromCommand = new RelayCommand(WriteDriverValuesToEepromExecute, CanExecuteOnIdleCommand);
            DiscardAcquisitionValuesCommand = new RelayCommand(DiscardAcquisitionValuesExecute, CanExecuteOnIdleCommand);
            ReloadProgramStartValuesCommand = new RelayCommand(ReloadProgramStartValuesExecute, CanExecuteOnIdleCommand);
            ReloadEepromValuesCommand = new RelayCommand(ReloadEepromValuesExecute, CanExecuteOnIdleCommand);
            LoadFactoryAdjustmentValuesCommand = new RelayCommand(LoadFactoryAdjustmentValuesExecute, CanExecuteOnIdleCommand);
            OpenAppHelpFileCommand = new RelayCommand(OpenAppHelpFileExecute);
        }

        /// <summary>
        /// A null parameter is ignored, so a binding without a window does nothing.
        /// </summary>
        private void CloseWindowExecute(IClosable window)
        {
            window?.Close();
        }

        /// <summary>
        /// Initializes the module's data for the selected user adjustment, records the adjustment
        /// id at adjustment start, sets up the boot id, and then copies the module's boot
        /// adjustment into the inherited _selectedBootAdjustment.
        /// </summary>
        private void InitAdjustmentData()
        {
            _aiModule.InitAdjustmentData(SelectedUserAdjustment);

            _aiModule.InitAdjustmentIdOnAdjustmentStart();

            InitDefaultAdjustmentIdOnBoot();

            _selectedBootAdjustment = _aiModule.AdjustmentOnBoot;
        }

        private void OpenAppHelpFileExecute()
        {
            StartProcess(AppHelpFile);
        }

        /// <summary>
        /// Adds the range's unit symbol in brackets to both labels. For example, unit "V" turns the
        /// upper label into the upper point name followed by " [V]". Without a range, the plain
        /// names come back.
        /// </summary>
        private void UpdateSettingsProperties()
        {
            if (_selectedRange != null)
            {
                LabelContentUpperValue = $"{AdjustmentCommon.AdjustmentPointNameUpper} [{_selectedRange.UnitSymbol}]";
                LabelContentLowerValue = $"{AdjustmentCommon.AdjustmentPointNameLower} [{_selectedRange.UnitSymbol}]";
            }
            else
            {
                LabelContentUpperValue = AdjustmentCommon.AdjustmentPointNameUpper;
                LabelContentLowerValue = AdjustmentCommon.AdjustmentPointNameLower;
            }

            RaisePropertyChanged(() => LabelContentUpperValue);
            RaisePropertyChanged(() => LabelContentLowerValue);
        }

        /// <summary>
        /// Reads the range's nominal values straight into the fields, bypassing the validating
        /// setters. So switching ranges neither validates nor adds error entries. The text fields
        /// are rebuilt with AdqCommon.PhysicalNumberFormat.
        /// </summary>
        private void UpdateAdjustmentSettings()
        {
            RaisePropertyChanged(() => DigitalMinAdjustment);
            RaisePropertyChanged(() => DigitalMaxAdjustment);
            _nominalDigitalUpper = _selectedRange.NominalDigitalUpper;
            RaisePropertyChanged(() => NominalDigitalUpper);

            _nominalPhysicalUpper = _selectedRange.NominalPhysicalUpper;
            _nominalPhysicalUpperText = string.Format(AdqCommon.PhysicalNumberFormat, _nominalPhysicalUpper);
            RaisePropertyChanged(() => NominalPhysicalUpperText);

            _nominalDigitalLower = _selectedRange.NominalDigitalLower;
            RaisePropertyChanged(() => NominalDigitalLower);

            _nominalPhysicalLower = _selectedRange.NominalPhysicalLower;
            _nominalPhysicalLowerText = string.Format(AdqCommon.PhysicalNumberFormat, _nominalPhysicalLower);
            RaisePropertyChanged(() => NominalPhysicalLowerText);
        }
        #endregion init methods

        #region property updated events

        public string LabelContentUpperValue { get; private set; }

        public string LabelContentLowerValue { get; private set; }

        /// <summary>
        /// The same test as CanExecuteOnIdleCommand, exposed so the view can disable inputs while a
        /// run is busy or no range is chosen.
        /// </summary>
        public bool IsEnabled => _adjustmentStatus == AdjustmentStatus.Idle && _selectedRange != null;

        /// <summary>
        /// Both limits read 0 while no range is selected.
        /// </summary>
        public uint DigitalMinAdjustment => _selectedRange?.DigitalMinAdjustment ?? 0;

        public uint DigitalMaxAdjustment => _selectedRange?.DigitalMaxAdjustment ?? 0;

        public List<KeyValuePair<uint, string>> UserAdjustments => _aiModule.UserAdjustments;

        /// <summary>
        /// Compares by key only. A change stores the new selection in the module, initializes its
        /// data for that adjustment, and then either reads the EEPROM or just reloads the grid,
        /// depending on EepromValuesInitialized.
        /// </summary>
        public KeyValuePair<uint, string> SelectedUserAdjustment
        {
            get => _aiModule.SelectedUserAdjustment;
            set
            {
                if (_aiModule.SelectedUserAdjustment.Key == value.Key) return;

                _aiModule.SelectedUserAdjustment = value;
                _aiModule.InitAdjustmentData(value);
                RaisePropertyChanged(() => SelectedUserAdjustment);

                InitOrReloadAdjustmentValues();
            }
        }

        /// <summary>
        /// The first read for the module goes through the EEPROM and selects the first range. Once
        /// values are initialized, only the grid is refreshed for the current range.
        /// </summary>
        private void InitOrReloadAdjustmentValues()
        {
            if (!_aiModule.EepromValuesInitialized)
            {
                ReadInitialAdjustmentValuesFromEepromAsync(AdqCommon.InvalidIndex);
            }
            else
            {
                InitDataGridValuesForSelectedRange();
            }
        }

        public KeyValuePair<AdjustmentMethod, string>[] AdjustmentMethods => AdqCommon.AdjustmentMethods;

        /// <summary>
        /// Compares keys only. A change here affects the next run, not one already in progress,
        /// because the point index and DTO step count are set at run start.
        /// </summary>
        public KeyValuePair<AdjustmentMethod, string> SelectedAdjustmentMethod
        {
            get => _selectedAdjustmentMethod;
            set
            {
                if (_selectedAdjustmentMethod.Key == value.Key) return;

                _selectedAdjustmentMethod = value;
                RaisePropertyChanged(() => SelectedAdjustmentMethod);
            }
        }

        /// <summary>
        /// Parses the text, passes the number through the range's GetExactDoubleValue with
        /// PhysicalMaxAdjustment, and reformats the text from that result. The result is converted
        /// to digital and rejected if it equals the lower digital value. On success it is stored in
        /// the field and the range, and the digital setter is updated. The digital setter may write
        /// back a reformatted text; the mutual calls stop because each setter returns early when
        /// its value is unchanged.
        /// </summary>
        public string NominalPhysicalUpperText
        {
            get => _nominalPhysicalUpperText;
            set
            {
                if (_selectedRange == null) return;

                if (_nominalPhysicalUpperText != value)
                {
                    var validateResult = InputValidation.ValidateDoubleValue(value, out var newNominalValue);

                    if (string.IsNullOrEmpty(validateResult))
                    {
                        // The displayed text is taken from exactValue, not from what was typed, so
                        // a valid entry may appear reformatted after it is accepted.
                        var exactValue = _selectedRange.GetExactDoubleValue(newNominalValue, _selectedRange.PhysicalMaxAdjustment);
                        _nominalPhysicalUpperText = string.Format(AdqCommon.PhysicalNumberFormat, exactValue);

                        var newDigitalValue = _selectedRange.PhysicalToDigital(exactValue);
                        // The clash check works on digital codes, so two different physical
                        // entries that convert to the same code are rejected as the same point.
                        validateResult =
                            InputValidation.ValidateSameValueOtherPoint(
                                newDigitalValue,
                                _nominalDigitalLower,
                                AdjustmentCommon.AdjustmentPointNameLower);

                        if (string.IsNullOrEmpty(validateResult))
                        {
                            // A same-point clash earlier reported on the lower field involved this
                            // value, so that field's entry is removed and its binding refreshed.
                            _errorInfo.Remove("NominalPhysicalLowerText");
                            RaisePropertyChanged(() => NominalPhysicalLowerText);

                            // The field is set before NominalDigitalUpper is assigned. The digital
                            // setter then compares its converted value with this field, and it
                            // writes the text again only if the round trip gives a different
                            // number.
                            _nominalPhysicalUpper = exactValue;
                            _selectedRange.NominalPhysicalUpper = _nominalPhysicalUpper;
                            if (newDigitalValue != _nominalDigitalUpper)
                            {
                                NominalDigitalUpper = newDigitalValue;
                            }
                        }
                    }

                    // On any failure, the raw typed text is kept for display beside the error. The
                    // stored double and the range keep their previous values.
                    if (!string.IsNullOrEmpty(validateResult))
                    {
                        _nominalPhysicalUpperText = value;
                    }

                    UpdateErrorInfo("NominalPhysicalUpperText", validateResult);

                    RaisePropertyChanged(() => NominalPhysicalUpperText);
                }
            }
        }

        /// <summary>
        /// The field always takes the new value, but the range is updated only when the value
        /// differs from the lower digital point. Then the value is converted back to physical, and
        /// the text setter is called only if the result differs from the stored physical upper
        /// value.
        /// </summary>
        public uint NominalDigitalUpper
        {
            get => _nominalDigitalUpper;
            set
            {
                if (_selectedRange == null) return;

                if (_nominalDigitalUpper != value)
                {
                    _nominalDigitalUpper = value;
                    if (string.IsNullOrEmpty(InputValidation.ValidateSameValueOtherPoint(_nominalDigitalUpper, _nominalDigitalLower, AdjustmentCommon.AdjustmentPointNameLower)))
                    {
                        _selectedRange.NominalDigitalUpper = _nominalDigitalUpper;
                    }

                    RaisePropertyChanged(() => NominalDigitalUpper);

                    // If this conversion differs from _nominalPhysicalUpper, the text setter runs
                    // its full validation again on the formatted value, including the clash check
                    // against the lower point.
                    var newPhysicalValue = _selectedRange.DigitalToPhysical(_nominalDigitalUpper);
                    if (newPhysicalValue != _nominalPhysicalUpper)
                    {
                        NominalPhysicalUpperText = string.Format(AdqCommon.PhysicalNumberFormat, newPhysicalValue);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the upper setter: it snaps with PhysicalMinAdjustment, checks against the upper
        /// digital value, clears the upper field's error on success, and keeps the raw text on
        /// failure.
        /// </summary>
        public string NominalPhysicalLowerText
        {
            get => _nominalPhysicalLowerText;
            set
            {
                if (_selectedRange == null) return;

                if (_nominalPhysicalLowerText != value)
                {
                    var validateResult = InputValidation.ValidateDoubleValue(value, out var newNominalValue);

                    if (string.IsNullOrEmpty(validateResult))
                    {
                        // Uses the range's minimum adjustment where the upper setter uses the
                        // maximum, so each point is passed through GetExactDoubleValue with its
                        // own limit.
                        var exactValue = _selectedRange.GetExactDoubleValue(newNominalValue, _selectedRange.PhysicalMinAdjustment);
                        _nominalPhysicalLowerText = string.Format(AdqCommon.PhysicalNumberFormat, exactValue);

                        var newDigitalValue = _selectedRange.PhysicalToDigital(exactValue);
                        validateResult =
                            InputValidation.ValidateSameValueOtherPoint(
                                newDigitalValue,
                                _nominalDigitalUpper,
                                AdjustmentCommon.AdjustmentPointNameUpper);

                        if (string.IsNullOrEmpty(validateResult))
                        {
                            // A same-point clash earlier reported on the upper field involved this
                            // value, so that entry is removed and the upper text binding
                            // refreshed.
                            _errorInfo.Remove("NominalPhysicalUpperText");
                            RaisePropertyChanged(() => NominalPhysicalUpperText);

                            _nominalPhysicalLower = exactValue;
                            _selectedRange.NominalPhysicalLower = _nominalPhysicalLower;

                            if (newDigitalValue != _nominalDigitalLower)
                            {
                                NominalDigitalLower = newDigitalValue;
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(validateResult))
                    {
                        _nominalPhysicalLowerText = value;
                    }

                    UpdateErrorInfo("NominalPhysicalLowerText", validateResult);

                    RaisePropertyChanged(() => NominalPhysicalLowerText);
                }
            }
        }

        /// <summary>
        /// Mirrors NominalDigitalUpper. The field always changes, the range is updated only when
        /// the value differs from the upper point, and the physical text is rewritten only when the
        /// round trip changes the number.
        /// </summary>
        public uint NominalDigitalLower
        {
            get => _nominalDigitalLower;
            set
            {
                if (_selectedRange == null) return;

                if (_nominalDigitalLower != value)
                {
                    _nominalDigitalLower = value;
                    if (string.IsNullOrEmpty(InputValidation.ValidateSameValueOtherPoint(_nominalDigitalLower, _nominalDigitalUpper, AdjustmentCommon.AdjustmentPointNameUpper)))
                    {
                        _selectedRange.NominalDigitalLower = _nominalDigitalLower;
                    }

                    RaisePropertyChanged(() => NominalDigitalLower);

                    var newPhysicalValue = _selectedRange.DigitalToPhysical(_nominalDigitalLower);
                    if (newPhysicalValue != _nominalPhysicalLower)
                    {
                        NominalPhysicalLowerText = string.Format(AdqCommon.PhysicalNumberFormat, newPhysicalValue);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored without a range. The text is checked first as a double and then by the module's
        /// own limit check. Only a value passing both reaches the module. The actual frequency text
        /// is cleared on every change, because it belonged to the previous setting until the module
        /// raises ActualSampleFrequency again.
        /// </summary>
        public string DesiredSampleFrequencyText
        {
            get => _desiredSampleFrequencyText;
            set
            {
                if (_selectedRange == null) return;

                if (_desiredSampleFrequencyText != value)
                {
                    _desiredSampleFrequencyText = value;
                    var errMsg = InputValidation.ValidateDoubleValue(_desiredSampleFrequencyText, out var newSampleFrequency);

                    if (string.IsNullOrEmpty(errMsg))
                    {
                        errMsg = _aiModule.ValidateDesiredSampleFrequency(newSampleFrequency);
                    }

                    if (string.IsNullOrEmpty(errMsg))
                    {
                        _aiModule.DesiredSampleFrequency = newSampleFrequency;
                    }

                    UpdateErrorInfo("DesiredSampleFrequencyText", errMsg);

                    RaisePropertyChanged(() => DesiredSampleFrequencyText);
                    ActualSampleFrequencyText = string.Empty;
                    RaisePropertyChanged(() => ActualSampleFrequencyText);
                }
            }
        }

        public string ActualSampleFrequencyText { get; private set; }

        /// <summary>
        /// Unlike the frequency setter, this one does not require a range. The text must parse as
        /// an unsigned integer and then pass the module's check before it is stored. When the
        /// module then raises NumberOfFrames, OnAiModulePropertyChanged recomputes the total.
        /// </summary>
        public string NumberOfFrames
        {
            get => _numberOfFrames;
            set
            {
                if (_numberOfFrames != value)
                {
                    _numberOfFrames = value;

                    string errMsg;
                    var validateResult = InputValidation.ValidateUintValue(_numberOfFrames, out var newNumberOfFrames);

                    if (string.IsNullOrEmpty(validateResult))
                    {
                        errMsg = _aiModule.ValidateNumberOfFrames(newNumberOfFrames);
                    }
                    else
                    {
                        errMsg = validateResult;
                    }

                    if (string.IsNullOrEmpty(errMsg))
                    {
                        _aiModule.NumberOfFrames = newNumberOfFrames;
                    }

                    UpdateErrorInfo("NumberOfFrames", errMsg);

                    RaisePropertyChanged(() => NumberOfFrames);
                }
            }
        }

        /// <summary>
        /// A null or empty message removes the entry. Any other message adds or replaces it, so
        /// each property holds at most one error.
        /// </summary>
        private void UpdateErrorInfo(string propertyName, string errorMessage)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                _errorInfo.Remove(propertyName);
            }
            else
            {
                _errorInfo.AddOrUpdate(propertyName, errorMessage);
            }
        }

        /// <summary>
        /// Counts checked items and writes the count to the module as FrameLength. For example, 3
        /// checked channels out of 8 give a frame length of 3.
        /// </summary>
        private void UpdateNumberOfSelectedChannels()
        {
            uint noOfChannels = 0;
            foreach (var item in AiChannelListItems)
            {
                if (item.IsChecked)
                {
                    noOfChannels++;
                }
            }

            _aiModule.FrameLength = noOfChannels;
        }

        /// <summary>
        /// Re-raised from OnAiModulePropertyChanged under the same name when the module reports a
        /// new FrameLength.
        /// </summary>
        public string FrameLength => "Channels " + _aiModule.FrameLength;

        /// <summary>
        /// The total is frames times channels per frame. For example, 100 frames with 3 checked
        /// channels give 300 values.
        /// </summary>
        private void UpdateTotalNumberOfValues()
        {
            TotalNumberOfValues = _aiModule.NumberOfFrames * _aiModule.FrameLength;
            RaisePropertyChanged(() => TotalNumberOfValues);
        }

        public uint TotalNumberOfValues { get; private set; }

        /// <summary>
        /// Indices come out in list order, which is ascending channel number. With nothing checked,
        /// the user sees an error and null is returned; each caller treats null as the signal to
        /// stop, so an empty list never reaches the module.
        /// </summary>
        private List<uint> GetSelectedChannelIndices()
        {
            var chIndexes = new List<uint>();
            foreach (var item in AiChannelListItems)
            {
                if (item.IsChecked)
                {
                    chIndexes.Add(item.ChannelIndex);
                }
            }

            if (chIndexes.Count == 0)
            {
                DialogProvider.ShowErrorMessage("Please select channels in the Channel list.");
                return null;
            }

            return chIndexes;
        }

        private bool CanSetChannelsAndRangeExecute()
        {
            return _adjustmentStatus == AdjustmentStatus.Idle && _selectedRange != null;
        }

        /// <summary>
        /// Activates the selected range on the checked channels only. Nothing happens after the
        /// no-channel error.
        /// </summary>
        private void SetChannelsAndRangeExecute()
        {
            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes != null)
            {
                _aiModule.ActivateRangeForSelectedChannels(_selectedRange.RangeIndex, chIndexes);
            }
        }

        /// <summary>
        /// Reference equality decides a change, so assigning the instance already selected does
        /// nothing. The refresh order is: property rows, labels, nominal fields, grid row names,
        /// grid values reloaded for the new range, and last the command states.
        /// </summary>
        public AnalogModuleRange SelectedRange
        {
            get => _selectedRange;
            set
            {
                if (!ReferenceEquals(_selectedRange, value))
                {
                    _selectedRange = value;

                    UpdateModulePropertiesItems();

                    UpdateSettingsProperties();
                    UpdateAdjustmentSettings();
                    UpdateMeasuredItemsName();
                    InitDataGridValuesForSelectedRange();

                    RaisePropertyChanged(() => SelectedRange);

                    RaiseUpdatedStatus();
                }
            }
        }

        public List<AnalogModuleRange> Ranges => _aiModule.ModuleRanges;

        public int SelectedTabItemIndex
        {
            get => _selectedTabItemIndex;
            set
            {
                if (_selectedTabItemIndex != value)
                {
                    _selectedTabItemIndex = value;
                    RaisePropertyChanged(() => SelectedTabItemIndex);
                }
            }
        }

        /// <summary>
        /// Returns a fixed text rather than a summary of _errorInfo; per-property messages come
        /// only through the indexer.
        /// </summary>
        public string Error => "AnalogInputAdjustmentViewModel.Error";

        /// <summary>
        /// Null tells the binding that the named property has no error.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (!_errorInfo.ContainsKey(propertyName)) return null;

                return _errorInfo[propertyName];
            }
        }

        #endregion property updated events


        /// <summary>
        /// The general rows get their values now. The range rows are added empty and filled by
        /// UpdateModulePropertiesItems once a range is selected. In the hex formats, X4 pads to
        /// four digits and X8 to eight, so 0x1A appears as 0x001A.
        /// </summary>
        private void InitModulePropertiesItems()
        {
            // GeneralInformation:
            ModuleProperties.Add(new NameValueItem(IdConstants.IdBoardName, AdjustmentCommon.TxtBoardName, _aiModule.Board.BoardName));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdBoardIndex, AdjustmentCommon.TxtBoardIndex, _aiModule.Board.BoardIndex.ToString()));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdVendorId, AdjustmentCommon.TxtVendorId, $"0x{_aiModule.Board.VendorID:X4}"));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDeviceId, AdjustmentCommon.TxtDeviceId, $"0x{_aiModule.Board.DeviceID:X4}"));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdSerialNr, AdjustmentCommon.TxtSerialNumber, $"0x{_aiModule.Board.SerialNr:X8}"));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdModuleIndex, AdjustmentCommon.TxtModuleIndex, _aiModule.ModuleIndex.ToString()));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDescription, AdjustmentCommon.TxtDescription, _aiModule.Description));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdNumberOfChannels, AdjustmentCommon.TxtNumberOfChannels, _aiModule.NumberOfChannels.ToString()));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdMaxFrequency, AdjustmentCommon.TxtMaxFrequency, AdqCommon.FormatDoubleValue(_aiModule.ClockMaxFrequencyHz, "Hz")));
            // The minimum sample time is the reciprocal of the maximum clock. For example,
            // 1,000,000 Hz gives 1e-6 s.
            ModuleProperties.Add(new NameValueItem(IdConstants.IdMinSampleTime, AdjustmentCommon.TxtMinSampleTime, AdqCommon.FormatDoubleValue(1 / _aiModule.ClockMaxFrequencyHz, "s")));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdSharedDataRate, AdjustmentCommon.TxtSharedDataRate, AdqCommon.GetYesNoText(_aiModule.SharedDataRate)));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDefaultSampleFrequency, AdjustmentCommon.TxtDefaultSampleFrequency, AdqCommon.FormatDoubleValue(AdjustmentCommon.DefaultSampleFrequency, "Hz")));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDefaultNumberOfFrames, AdjustmentCommon.TxtDefaultNumberOfFrames, $"{AdjustmentCommon.DefaultNumberOfFrames}"));
            // The three adjustment-id rows are updated later through UpdateSelectedAdjustmentID
            // and UpdateAdjustmentIdOnBoot when the module raises the matching property names.
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentOnBoot, AdjustmentCommon.TxtAdjustmentOnBoot, _aiModule.AdjustmentOnBoot.Value));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentOnAdjustmentStart, AdjustmentCommon.TxtAdjustmentOnInitialStart, _aiModule.AdjustmentIdOnAdjustmentStart.Value));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentCurrent, AdjustmentCommon.TxtSelectedAdjustment, _aiModule.SelectedAdjustment.Value));

            // RangeInformation
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDefaultAdjustmentTolerance, AdjustmentCommon.TxtDefaultAdjustmentTolerance));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentToleranceDigital, AdjustmentCommon.TxtAdjustmentToleranceDigital));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdPhysicalRange, AdjustmentCommon.TxtPhysicalRange));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDigitalRange, AdjustmentCommon.TxtDigitalRange));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdRangeResolutionDigital, AdjustmentCommon.TxtDigitalResolution));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdRangeAdjLimitsPhysical, AdjustmentCommon.TxtRangeAdjLimitsPhysical));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdRangeAdjLimitsDigital, AdjustmentCommon.TxtRangeAdjLimitsDigital));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdRangeResolutionPhysical, AdjustmentCommon.TxtRangeResolutionPhysical));
        }

        /// <summary>
        /// With no range, the rows listed in IdConstants.IdsRange are blanked. Otherwise every
        /// range row is rewritten from the new range.
        /// </summary>
        private void UpdateModulePropertiesItems()
        {
            if (_selectedRange == null)
            {
                ClearModulePropertiesItems(IdConstants.IdsRange);
                return;
            }

            // "0.##" drops trailing zeros. For example, 0.5 shows as "±0.5%" and 1.25 shows as
            // "±1.25%".
            UpdateListViewItem(IdConstants.IdDefaultAdjustmentTolerance, $"±{_selectedRange.DefaultAdjustmentTolerancePercent:0.##}%");
            UpdateListViewItem(IdConstants.IdAdjustmentToleranceDigital, $"±{_selectedRange.DefaultAdjustmentToleranceDigital}");
            UpdateListViewItem(IdConstants.IdPhysicalRange, _selectedRange.PhysicalRangeText);
            UpdateListViewItem(IdConstants.IdDigitalRange, _selectedRange.DigitalRangeText);
            UpdateListViewItem(IdConstants.IdRangeResolutionDigital, $"{_selectedRange.ResolutionBits} Bit");
            UpdateListViewItem(IdConstants.IdRangeAdjLimitsPhysical, _selectedRange.AdjustmentRangeLimitPhysicalText);
            UpdateListViewItem(IdConstants.IdRangeAdjLimitsDigital, _selectedRange.AdjustmentRangeLimitDigitalText);
            UpdateListViewItem(IdConstants.IdRangeResolutionPhysical, AdqCommon.FormatDoubleValue(_selectedRange.PhysicalResolution, AdqCommon.GetUnitSymbol(_selectedRange.PhysicalUnit)));
        }

        private void UpdateSelectedAdjustmentID()
        {
            UpdateListViewItem(IdConstants.IdAdjustmentCurrent, _aiModule.SelectedAdjustment.Value);
        }

        private void UpdateAdjustmentIdOnBoot()
        {
            UpdateListViewItem(IdConstants.IdAdjustmentOnBoot, _aiModule.AdjustmentOnBoot.Value);
        }

        /// <summary>
        /// An id with no row is skipped silently, unlike the grid lookups, which throw.
        /// </summary>
        private void UpdateListViewItem(int id, string value)
        {
            var item = ModuleProperties.FirstOrDefault(i => i.ItemId == id);
            if (item != null)
            {
                item.Value = value;
            }
        }

        private void ClearModulePropertiesItems(int[] ids)
        {
            foreach (var id in ids)
            {
                UpdateListViewItem(id, "");
            }
        }

        /// <summary>
        /// The three selection commands need only a range, not Idle status, so they stay enabled
        /// while a run is busy.
        /// </summary>
        private bool CanSelectAllExecute()
        {
            return _selectedRange != null;
        }

        private void SelectAllExecute()
        {
            CheckChannelItems(true);
        }

        private bool CanSelectNoneExecute()
        {
            return _selectedRange != null;
        }

        private void SelectNoneExecute()
        {
            CheckChannelItems(false);
        }

        private bool CanSelectInvertExecute()
        {
            return _selectedRange != null;
        }

        /// <summary>
        /// Each toggle raises IsChecked on its item, so the channel count is recomputed once per
        /// item.
        /// </summary>
        private void SelectInvertExecute()
        {
            foreach (var item in AiChannelListItems)
            {
                item.IsChecked = !item.IsChecked;
            }
        }

        private void CheckChannelItems(bool setChecked)
        {
            foreach (var item in AiChannelListItems)
            {
                item.IsChecked = setChecked;
            }
        }

        /// <summary>
        /// Built once in the constructor with one item per channel. Channel counts and index lists
        /// are always derived from the IsChecked flags of these items.
        /// </summary>
        public List<AiChannelItemViewModel> AiChannelListItems { get; private set; }

        /// <summary>
        /// Items get indices 0 to NumberOfChannels - 1, matching the grid's cell positions and
        /// column names.
        /// </summary>
        private void InitChannelItemViewModels()
        {
            AiChannelListItems = new List<AiChannelItemViewModel>();
            for (uint i = 0; i < _aiModule.NumberOfChannels; i++)
            {
                var item = new AiChannelItemViewModel(i);
                item.PropertyChanged += OnChannelItemPropertyChanged;
                AiChannelListItems.Add(item);
            }
        }

        /*** Measured values tab ***/

        #region measured items acquisition tab

        private void InitMeasuredItemsViewModels()
        {
            InitMeasuredItemsColumns();
            InitMeasuredItemRowsCollection();
        }

        /// <summary>
        /// Each channel column binds to a path built from its index. For example, channel 2 binds
        /// to "CellValueItems[2].CellValue" for the value and to
        /// "CellValueItems[2].ForegroundColor" for the color, and every column is 90 wide.
        /// </summary>
        private void InitMeasuredItemsColumns()
        {
            MeasuredItemsColumnsDescriptions.Columns.Add(new ColumnDescriptor(ColumnDescriptor.ColumnType.PlainText, "Value Type", "ValueType", string.Empty, 90));
            MeasuredItemsColumnsDescriptions.Columns.Add(new ColumnDescriptor(ColumnDescriptor.ColumnType.PlainText, "Name", "ItemName", string.Empty, 140));

            for (int i = 0; i < _aiModule.NumberOfChannels; i++)
            {
                var channelName = i.ToString();
                MeasuredItemsColumnsDescriptions.Columns.Add(new ColumnDescriptor(ColumnDescriptor.ColumnType.Value, "Channel " + channelName, "CellValueItems[" + channelName + "].CellValue", "CellValueItems[" + channelName + "].ForegroundColor", 90));
            }
        }

        /// <summary>
        /// Every row id used by the update methods must be added here, since they look rows up with
        /// First, which throws InvalidOperationException for a missing id. The group argument
        /// becomes each row's value type column.
        /// </summary>
        private void InitMeasuredItemRowsCollection()
        {
            // Acquisition
            AddMeasuredItemRow(IdConstants.IdAcqAcquisitionStatus, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtValueStatus);
            AddMeasuredItemRow(IdConstants.IdAcqNominalUpperPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtNominalUpper);
            AddMeasuredItemRow(IdConstants.IdAcqActualUpperPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtActualUpper);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationUpperDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationUpperDigital);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationUpperPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationUpperPhysical);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationUpperPercent, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationUpperPercent);
            AddMeasuredItemRow(IdConstants.IdAcqRmsdUpper, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqRmsdUpper);
            AddMeasuredItemRow(IdConstants.IdAcqNominalLowerPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtNominalLower);
            AddMeasuredItemRow(IdConstants.IdAcqActualLowerPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtActualLower);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationLowerDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationLowerDigital);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationLowerPhysical, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationLowerPhysical);
            AddMeasuredItemRow(IdConstants.IdAcqDeviationLowerPercent, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqDeviationLowerPercent);
            AddMeasuredItemRow(IdConstants.IdAcqRmsdLower, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtAcqRmsdLower);
            AddMeasuredItemRow(IdConstants.IdAcqNominalUpperDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtNominalUpper);
            AddMeasuredItemRow(IdConstants.IdAcqActualUpperDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtActualUpper);
            AddMeasuredItemRow(IdConstants.IdAcqNominalLowerDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtNominalLower);
            AddMeasuredItemRow(IdConstants.IdAcqActualLowerDigital, IdConstants.IdGroupMeasured, AdjustmentCommon.TxtActualLower);

            // Driver
            AddMeasuredItemRow(IdConstants.IdDrvValueStatus, IdConstants.IdGroupDriver, AdjustmentCommon.TxtValueStatus);
            AddMeasuredItemRow(IdConstants.IdDrvNominalUpperPhysical, IdConstants.IdGroupDriver, AdjustmentCommon.TxtNominalUpper);
            AddMeasuredItemRow(IdConstants.IdDrvActualUpperPhysical, IdConstants.IdGroupDriver, AdjustmentCommon.TxtActualUpper);
            AddMeasuredItemRow(IdConstants.IdDrvNominalLowerPhysical, IdConstants.IdGroupDriver, AdjustmentCommon.TxtNominalLower);
            AddMeasuredItemRow(IdConstants.IdDrvActualLowerPhysical, IdConstants.IdGroupDriver, AdjustmentCommon.TxtActualLower);
            AddMeasuredItemRow(IdConstants.IdDrvNominalUpperDigital, IdConstants.IdGroupDriver, AdjustmentCommon.TxtNominalUpper);
            AddMeasuredItemRow(IdConstants.IdDrvActualUpperDigital, IdConstants.IdGroupDriver, AdjustmentCommon.TxtActualUpper);
            AddMeasuredItemRow(IdConstants.IdDrvNominalLowerDigital, IdConstants.IdGroupDriver, AdjustmentCommon.TxtNominalLower);
            AddMeasuredItemRow(IdConstants.IdDrvActualLowerDigital, IdConstants.IdGroupDriver, AdjustmentCommon.TxtActualLower);

            // Eeprom
            AddMeasuredItemRow(IdConstants.IdEepValueStatus, IdConstants.IdGroupEeprom, AdjustmentCommon.TxtValueStatus);
            AddMeasuredItemRow(IdConstants.IdEepNominalUpperDigital, IdConstants.IdGroupEeprom, AdjustmentCommon.TxtNominalUpper);
            AddMeasuredItemRow(IdConstants.IdEepActualUpperDigital, IdConstants.IdGroupEeprom, AdjustmentCommon.TxtActualUpper);
            AddMeasuredItemRow(IdConstants.IdEepNominalLowerDigital, IdConstants.IdGroupEeprom, AdjustmentCommon.TxtNominalLower);
            AddMeasuredItemRow(IdConstants.IdEepActualLowerDigital, IdConstants.IdGroupEeprom, AdjustmentCommon.TxtActualLower);
        }

        /// <summary>
        /// Adds one empty cell per channel, so UpdateValue can address the cell by channel index.
        /// </summary>
        private void AddMeasuredItemRow(int rowId, string valueType, string itemValue)
        {
            var rowVm = new MeasuredItemRowViewModel(rowId, valueType, itemValue);
            for (int i = 0; i < _aiModule.NumberOfChannels; i++)
            {
                rowVm.CellValueItems.Add(new CellViewModel());
            }

            LvMeasuredItemRows.Add(rowVm);
        }

        /// <summary>
        /// Only the physical rows carry a unit, so only they are renamed. Digital and status rows
        /// keep their plain names. Without a range the names are left as they were.
        /// </summary>
        private void UpdateMeasuredItemsName()
        {
            if (_selectedRange == null)
            {
                return;
            }

            var unitSymbol = " [" + _selectedRange.UnitSymbol + "]";

            // Acquisition list items
            UpdateMeasuredItemName(IdConstants.IdAcqNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdAcqActualUpperPhysical, AdjustmentCommon.TxtActualUpper + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdAcqDeviationUpperPhysical, AdjustmentCommon.TxtAcqDeviationUpperPhysical + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdAcqNominalLowerPhysical, AdjustmentCommon.TxtNominalLower + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdAcqActualLowerPhysical, AdjustmentCommon.TxtActualLower + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdAcqDeviationLowerPhysical, AdjustmentCommon.TxtAcqDeviationLowerPhysical + unitSymbol);

            // Driver list items
            UpdateMeasuredItemName(IdConstants.IdDrvNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdDrvActualUpperPhysical, AdjustmentCommon.TxtActualUpper + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdDrvNominalLowerPhysical, AdjustmentCommon.TxtNominalLower + unitSymbol);
            UpdateMeasuredItemName(IdConstants.IdDrvActualLowerPhysical, AdjustmentCommon.TxtActualLower + unitSymbol);
        }

        /// <summary>
        /// Throws if no row has the id, so the id must have been added in
        /// InitMeasuredItemRowsCollection.
        /// </summary>
        private void UpdateMeasuredItemName(int rowId, string itemName)
        {
            var item = LvMeasuredItemRows.First(me => me.RowId == rowId);
            item.ItemName = itemName;
        }

        private void UpdateMeasuredItemValue(int rowId, uint channelIndex, string itemValue)
        {
            UpdateMeasuredItemValue(rowId, channelIndex, itemValue, ValueStatus.Normal);
        }

        /// <summary>
        /// The uint channel index is cast to int to address the cell in the row.
        /// </summary>
        private void UpdateMeasuredItemValue(int rowId, uint channelIndex, string itemValue, ValueStatus valueStatus)
        {
            var item = LvMeasuredItemRows.First(me => me.RowId == rowId);
            item.UpdateValue((int)channelIndex, itemValue, valueStatus);
        }

        /// <summary>
        /// Nominal2 and Actual2 fill the upper rows, and Nominal1 and Actual1 fill the lower rows.
        /// While values are Unadjusted, the physical and deviation texts stay empty and the
        /// statuses stay Normal, but the raw digital numbers are still written. This path always
        /// leaves the RMSD cells empty; only the single-point overload fills them.
        /// </summary>
        private void UpdateMeasuredItemsValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType valType)
        {
            var upperValueStatus = ValueStatus.Normal;
            var lowerValueStatus = ValueStatus.Normal;

            var adjStatusText = AdjustmentCommon.GetAdjustmentStatusText(adjustmentIoData.DigitalAdjValues.AdjValueStatus, valType);

            if (valType == AdjustmentValueType.Acquisition)
            {
                UpdateMeasuredItemValue(IdConstants.IdAcqAcquisitionStatus, adjustmentIoData.ChannelIndex, adjStatusText);

                var acqNominalUpperPhysicalText = string.Empty;
                var acqActualUpperPhysicalText = string.Empty;
                var acqDeviationUpperDigitalText = string.Empty;
                var acqDeviationUpperPhysicalText = string.Empty;
                var acqDeviationUpperPercentText = string.Empty;
                var acqRmsdUpperText = string.Empty;
                var acqActualLowerPhysicalText = string.Empty;
                var acqNominalLowerPhysicalText = string.Empty;
                var acqDeviationLowerDigitalText = string.Empty;
                var acqDeviationLowerPhysicalText = string.Empty;
                var acqDeviationLowerPercentText = string.Empty;
                var acqRmsdLowerText = string.Empty;

                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                {
                    upperValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);
                    var acqNominalUpperPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal2);
                    var acqActualUpperPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual2);
                    acqNominalUpperPhysicalText = AdqCommon.FormatPhysicalValue(acqNominalUpperPhysical);
                    acqActualUpperPhysicalText = AdqCommon.FormatPhysicalValue(acqActualUpperPhysical);

                    // The uint difference is cast to int, so a negative deviation survives with
                    // unchecked arithmetic. For example, Actual2 32760 and Nominal2 32768 wrap to
                    // 4294967288, and the cast gives -8.
                    var deviationDigital = (int)(adjustmentIoData.DigitalAdjValues.Actual2 - adjustmentIoData.DigitalAdjValues.Nominal2);
                    acqDeviationUpperDigitalText = string.Format(AdqCommon.DigitalNumberFormat, deviationDigital);
                    acqDeviationUpperPhysicalText = AdqCommon.FormatPhysicalValue(acqActualUpperPhysical - acqNominalUpperPhysical);
                    // The digital deviation and the range's DigitalRange are passed to
                    // FormatDeviationPercent, so the percent is taken against the whole digital
                    // range rather than the nominal value.
                    acqDeviationUpperPercentText = AdqCommon.FormatDeviationPercent(deviationDigital, _selectedRange.DigitalRange);

                    lowerValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);
                    var acqNominalLowerPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal1);
                    var acqActualLowerPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual1);
                    acqNominalLowerPhysicalText = AdqCommon.FormatPhysicalValue(acqNominalLowerPhysical);
                    acqActualLowerPhysicalText = AdqCommon.FormatPhysicalValue(acqActualLowerPhysical);

                    deviationDigital = (int)(adjustmentIoData.DigitalAdjValues.Actual1 - adjustmentIoData.DigitalAdjValues.Nominal1);
                    acqDeviationLowerDigitalText = string.Format(AdqCommon.DigitalNumberFormat, deviationDigital);
                    acqDeviationLowerPhysicalText = AdqCommon.FormatPhysicalValue(acqActualLowerPhysical - acqNominalLowerPhysical);
                    acqDeviationLowerPercentText = AdqCommon.FormatDeviationPercent(deviationDigital, _selectedRange.DigitalRange);
                }

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperPhysical, adjustmentIoData.ChannelIndex, acqNominalUpperPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperPhysical, adjustmentIoData.ChannelIndex, acqActualUpperPhysicalText, upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperDigital, adjustmentIoData.ChannelIndex, acqDeviationUpperDigitalText, upperValueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPhysical, adjustmentIoData.ChannelIndex, acqDeviationUpperPhysicalText, upperValueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPercent, adjustmentIoData.ChannelIndex, acqDeviationUpperPercentText, upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqRmsdUpper, adjustmentIoData.ChannelIndex, acqRmsdUpperText);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerPhysical, adjustmentIoData.ChannelIndex, acqNominalLowerPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerPhysical, adjustmentIoData.ChannelIndex, acqActualLowerPhysicalText, lowerValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerDigital, adjustmentIoData.ChannelIndex, acqDeviationLowerDigitalText, lowerValueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPhysical, adjustmentIoData.ChannelIndex, acqDeviationLowerPhysicalText, lowerValueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPercent, adjustmentIoData.ChannelIndex, acqDeviationLowerPercentText, lowerValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqRmsdLower, adjustmentIoData.ChannelIndex, acqRmsdLowerText);

                // Digital values
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), lowerValueStatus);
            }
            else if (valType == AdjustmentValueType.Driver)
            {
                // The driver group has no deviation or RMSD rows, so only the physical and digital
                // nominal and actual values are written.
                UpdateMeasuredItemValue(IdConstants.IdDrvValueStatus, adjustmentIoData.ChannelIndex, adjStatusText);

                var drvNominalUpperPhysicalText = string.Empty;
                var drvActualUpperPhysicalText = string.Empty;
                var drvNominalLowerPhysicalText = string.Empty;
                var drvActualLowerPhysicalText = string.Empty;

                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                {
                    upperValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);
                    var drvNominalUpperPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal2);
                    var drvActualUpperPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual2);
                    drvNominalUpperPhysicalText = AdqCommon.FormatPhysicalValue(drvNominalUpperPhysical);
                    drvActualUpperPhysicalText = AdqCommon.FormatPhysicalValue(drvActualUpperPhysical);

                    lowerValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);
                    var drvNominalLowerPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal1);
                    var drvActualLowerPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual1);
                    drvNominalLowerPhysicalText = AdqCommon.FormatPhysicalValue(drvNominalLowerPhysical);
                    drvActualLowerPhysicalText = AdqCommon.FormatPhysicalValue(drvActualLowerPhysical);
                }

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalUpperPhysical, adjustmentIoData.ChannelIndex, drvNominalUpperPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdDrvActualUpperPhysical, adjustmentIoData.ChannelIndex, drvActualUpperPhysicalText, upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalLowerPhysical, adjustmentIoData.ChannelIndex, drvNominalLowerPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdDrvActualLowerPhysical, adjustmentIoData.ChannelIndex, drvActualLowerPhysicalText, lowerValueStatus);

                // Digital values
                UpdateMeasuredItemValue(IdConstants.IdDrvNominalUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdDrvActualUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdDrvActualLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), lowerValueStatus);
            }
            else if (valType == AdjustmentValueType.Eeprom)
            {
                // The EEPROM group shows only digital values. The statuses are still computed, so
                // the actual cells are colored by how far they are from nominal.
                UpdateMeasuredItemValue(IdConstants.IdEepValueStatus, adjustmentIoData.ChannelIndex, adjStatusText);

                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                {
                    upperValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);
                    lowerValueStatus = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);
                }

                UpdateMeasuredItemValue(IdConstants.IdEepNominalUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdEepActualUpperDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), upperValueStatus);

                UpdateMeasuredItemValue(IdConstants.IdEepNominalLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdEepActualLowerDigital, adjustmentIoData.ChannelIndex, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), lowerValueStatus);
            }
        }

        /// <summary>
        /// Writes one point for one channel. AdjustmentPart chooses between the upper and lower
        /// rows, and the status from comparing the nominal and actual digital values colors the
        /// actual and deviation cells. The DTO's physical and deviation values are shown as
        /// delivered, without recomputation from the digital ones.
        /// </summary>
        private void UpdateMeasuredItemsValues(AcquiredValuesDTO acquiredValues)
        {
            var acqStatus = AdjustmentCommon.GetAdjustmentStatusText(acquiredValues.Status, AdjustmentValueType.Acquisition);
            UpdateMeasuredItemValue(IdConstants.IdAcqAcquisitionStatus, acquiredValues.ChannelIndex, acqStatus);

            var nominalPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.NominalPhysical);
            var valueStatus = _selectedRange.GetValueStatus(acquiredValues.NominalDigital, acquiredValues.ActualDigital);
            var actualPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.ActualPhysical);
            var deviationDigitalText = string.Format(AdqCommon.DigitalNumberFormat, acquiredValues.DeviationDigital);
            var deviationPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.DeviationPhysical);
            var deviationPercentText = string.Format(AdqCommon.PercentFormat, acquiredValues.DeviationPercent);

            if (acquiredValues.AdjustmentPart == AdjustmentPart.Upper)
            {
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperPhysical, acquiredValues.ChannelIndex, nominalPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperPhysical, acquiredValues.ChannelIndex, actualPhysicalText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperDigital, acquiredValues.ChannelIndex, deviationDigitalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPhysical, acquiredValues.ChannelIndex, deviationPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPercent, acquiredValues.ChannelIndex, deviationPercentText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqRmsdUpper, acquiredValues.ChannelIndex, acquiredValues.Rmsd.ToString());

                // Digital values
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperDigital, acquiredValues.ChannelIndex, acquiredValues.NominalDigital.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperDigital, acquiredValues.ChannelIndex, acquiredValues.ActualDigital.ToString(), valueStatus);
            }
            else if (acquiredValues.AdjustmentPart == AdjustmentPart.Lower)
            {
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerPhysical, acquiredValues.ChannelIndex, nominalPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerPhysical, acquiredValues.ChannelIndex, actualPhysicalText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerDigital, acquiredValues.ChannelIndex, deviationDigitalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPhysical, acquiredValues.ChannelIndex, deviationPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPercent, acquiredValues.ChannelIndex, deviationPercentText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqRmsdLower, acquiredValues.ChannelIndex, acquiredValues.Rmsd.ToString());

                // Digital values
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerDigital, acquiredValues.ChannelIndex, acquiredValues.NominalDigital.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerDigital, acquiredValues.ChannelIndex, acquiredValues.ActualDigital.ToString(), valueStatus);
            }
        }

        /// <summary>
        /// Calls the module's ReloadAiAdjustmentValues for every channel with all three value types
        /// and the current range. This method writes no cells itself. Without a range, every row's
        /// cells are reset instead.
        /// </summary>
        private void InitDataGridValuesForSelectedRange()
        {
            if (_selectedRange == null)
            {
                ResetDataGridValues();
                return;
            }

            var adjValueTypes = new AdjustmentValueType[]
            {
                AdjustmentValueType.Acquisition, AdjustmentValueType.Driver, AdjustmentValueType.Eeprom,
            };

            for (uint chIndex = 0; chIndex < _aiModule.NumberOfChannels; chIndex++)
            {
                _aiModule.ReloadAiAdjustmentValues(adjValueTypes, _aiModule.ModuleIndex, chIndex, _selectedRange.RangeIndex);
            }
        }

        private void ResetDataGridValues()
        {
            foreach (var rowVm in LvMeasuredItemRows)
            {
                rowVm.ResetCellValueItems();
            }
        }

        #endregion measured values acquisition tab

        /// <summary>
        /// Shared CanExecute for most commands. It is true only when Idle and a range is selected.
        /// </summary>
        private bool CanExecuteOnIdleCommand()
        {
            return IsEnabled;
        }

        private void OpenAdjustmentFileExecute()
        {
            OpenAdjustmentFile();
        }

        private void OpenAdjustmentFile()
        {
            // Imports for the selected range's index, so a range must be selected, which
            // CanExecuteOnIdleCommand ensures.
            ImportEepromAdjustmentFromXml(_aiModule, _selectedRange.RangeIndex);
        }

        private void SaveAdjustmentToFileExecute()
        {
            // Suggests a file name made of the user adjustment name, the board model, the serial
            // as eight hex digits, the module index and today's date as yyyy-MM-dd.
            var proposedFileName = $"Adjustment {_aiModule.SelectedUserAdjustment.Value} {_aiModule.Board.ModelName}" +
                                   $" 0x{_aiModule.Board.SerialNr:X8} Module {_aiModule.ModuleIndex} {DateTime.Now.ToString("yyyy-MM-dd")}";

            ExportEepromAdjustmentToXml(_aiModule, proposedFileName);
        }

        private void ApplyAcquisitionValuesExecute()
        {
            ApplyAcquisitionValues();
        }

        /// <summary>
        /// Stops without any change when no channel is checked or the selected user adjustment
        /// cannot be activated. Otherwise the acquired values of each checked channel are applied
        /// to the driver for the current range.
        /// </summary>
        private void ApplyAcquisitionValues()
        {
            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes == null)
            {
                return;
            }

            if (!_aiModule.ActivateSelectedUserAdjustment())
            {
                return;
            }

            foreach (var chIndex in chIndexes)
            {
                ApplyAiAdjustmentDataToDriver(chIndex, _selectedRange.RangeIndex);
            }
        }

        private void WriteDriverValuesToEepromExecute()
        {
            WriteDriverValuesToEeprom(_selectedRange.RangeIndex);
        }

        private void WriteDriverValuesToEeprom(uint selectedRangeIndex)
        {
            WriteDriverValuesToEepromAsync(_aiModule, selectedRangeIndex);
        }

        /// <summary>
        /// The task stops at the first failing step: boot id, saving driver values, reloading from
        /// the EEPROM, then reading the module values back for the range. The confirmation line is
        /// appended after the await, and only when all steps succeed. A failure adds nothing here.
        /// </summary>
        private async void WriteDriverValuesToEepromAsync(AiModule aiModule, uint selectedRangeIndex)
        {
            var result = await Task.Run(() =>
            {
                SetDefaultAdjustmentIdOnBoot(aiModule.AdjustmentOnBoot);

                var success = SaveDriverAdjustmentsToEeprom();
                if (!success)
                {
                    return false;
                }

                success = ReloadAdjustmentFromEeprom();
                if (!success)
                {
                    return false;
                }

                success = ReadModuleAdjustmentValues(selectedRangeIndex);
                if (!success)
                {
                    return false;
                }

                return success;
            });

            if (result)
            {
                AppendFormattedInfoText($"Module {aiModule.ModuleIndex} driver values written to EEPROM");
            }
        }

        private void DiscardAcquisitionValuesExecute()
        {
            DiscardAcquisitionValues();
        }

        /// <summary>
        /// Marks the acquired values unadjusted only for the checked channels and the current
        /// range. Other ranges and the driver values stay as they are.
        /// </summary>
        private void DiscardAcquisitionValues()
        {
            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes == null)
            {
                return;
            }

            foreach (var chIndex in chIndexes)
            {
                _aiModule.SetAcquiredValuesToUnadjusted(_aiModule.ModuleIndex, chIndex, _selectedRange.RangeIndex);
            }
        }

        private void ReloadProgramStartValuesExecute()
        {
            ReloadProgramStartValues();
        }

        /// <summary>
        /// Copies the EEPROM values read at program start back into the acquisition values of the
        /// checked channels for the current range.
        /// </summary>
        private void ReloadProgramStartValues()
        {
            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes == null)
            {
                return;
            }

            foreach (var chIndex in chIndexes)
            {
                _aiModule.ReloadOriginalEepromValuesToAcquisition(_aiModule.ModuleIndex, chIndex, _selectedRange.RangeIndex);
            }
        }

        /// <summary>
        /// The current range index is passed instead of InvalidIndex, so after the reload the
        /// selected range is kept rather than reset to the first one.
        /// </summary>
        private void ReloadEepromValuesExecute()
        {
            if (DialogProvider.ShowConfirmationMessage("The EEPROM values will replace the values of all channels and all ranges." +
                                                               "\nThe acquisition values are cleared." +
                                                               "\n\nDo you want to reload EEPROM values?")
                == MessageBoxResult.Yes)
            {
                ReadInitialAdjustmentValuesFromEepromAsync(_selectedRange.RangeIndex);
            }
        }

        /// <summary>
        /// Activates the user adjustment, reloads from the EEPROM, and reads the module values for
        /// the index; any failure stops the chain. EepromValuesInitialized is set only when all
        /// steps succeed. Only the InvalidIndex call selects ModuleRanges[0] afterwards, and if
        /// that range is already selected, the setter's reference check skips the refresh.
        /// </summary>
        private async void ReadInitialAdjustmentValuesFromEepromAsync(uint selectedRangeIndex)
        {
            var result = await Task.Run(() =>
            {
                var success = _aiModule.ActivateSelectedUserAdjustment();
                if (!success)
                {
                    return false;
                }

                success = ReloadAdjustmentFromEeprom();
                if (!success)
                {
                    return false;
                }

                success = ReadInitialModuleAdjustmentValues(selectedRangeIndex);
                if (!success)
                {
                    return false;
                }

                _aiModule.EepromValuesInitialized = true;
                return success;
            });

            if (result && selectedRangeIndex == AdqCommon.InvalidIndex)
            {
                SelectedRange = _aiModule.ModuleRanges[0];
            }
        }

        /// <summary>
        /// Loads factory values for the checked channels in the current range only. Nothing happens
        /// after the no-channel error.
        /// </summary>
        private void LoadFactoryAdjustmentValuesExecute()
        {
            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes == null)
            {
                return;
            }

            LoadAiFactoryAdjustmentValues(chIndexes, _selectedRange.RangeIndex);
        }

        /// <summary>
        /// Runs the checks and the first dialog of a new run. The acquisitions themselves continue
        /// through the module's status events.
        /// </summary>
        private void StartNewAdjustmentExecute()
        {
            InitAcquisitionSettings();
        }

        private bool CanStopAcquisitionExecute()
        {
            return _adjustmentStatus == AdjustmentStatus.Busy && _selectedRange != null;
        }

        /// <summary>
        /// Only requests cancellation. The Idle status, EEPROM restore and message follow when the
        /// module reports Cancelled to UpdateAcquisitionStatus.
        /// </summary>
        private void StopAcquisitionExecute()
        {
            _aiModule.CancelAcquisition();
        }

        public uint FramesAcquired => _framesAcquired;

        public string AcquisitionInfo { get; private set; }

        /// <summary>
        /// Raises the change on every assignment, even for an unchanged value.
        /// </summary>
        public int ProgressPercent
        {
            get => _progressPercent;
            set
            {
                _progressPercent = value;
                RaisePropertyChanged(() => ProgressPercent);
            }
        }

        public bool IsAdjustmentStatusIdle => _adjustmentStatus == AdjustmentStatus.Idle;

        #region Acquisition methods

        /// <summary>
        /// Picks the singular for one entry. For example, 1 gives "Please correct the input error
        /// first." and 2 gives "... errors first."
        /// </summary>
        private bool CheckErrorInfoIsEmpty()
        {
            if (_errorInfo.Count > 0)
            {
                DialogProvider.ShowErrorMessage($"Please correct the input {(_errorInfo.Count == 1 ? "error" : "errors")} first.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refuses to start while any input error is stored or no channel is checked. Otherwise it
        /// clears the info text, sets the starting point, marks the run Busy and refreshes the
        /// commands. Then it fills the DTO and asks the module to prepare the acquisition with this
        /// view model's status and progress handlers. StartAcquisition runs only if that
        /// preparation returns true.
        /// </summary>
        private void InitAcquisitionSettings()
        {
            if (!CheckErrorInfoIsEmpty())
            {
                return;
            }

            var chIndexes = GetSelectedChannelIndices();
            if (chIndexes == null)
            {
                return;
            }

            InfoText = string.Empty;
            // LowerOffset starts at the lower point, index 1. Every other method starts at the
            // upper point, index 0.
            _adjPointIndex = GetStartPointIndex();

            _adjustmentStatus = AdjustmentStatus.Busy;
            AppendFormattedInfoText("Adjustment started...");
            RaiseUpdatedStatus();

            // The DTO holds this run's channels before the acquisition can report an error.
            InitInputAiDTO(chIndexes);
            if (_aiModule.InitAcquisition(_selectedRange, chIndexes, OnAcquisitionStatusChanged, OnAcquisitionProgressChanged))
            {
                StartAcquisition();
            }
        }

        private int GetStartPointIndex()
        {
            return _selectedAdjustmentMethod.Key == AdjustmentMethod.LowerOffset ? 1 : 0;
        }

        private int GetNumberOfMeasurementSteps()
        {
            // Only TwoPoints takes two measurement steps. It is shown to the user as "step n of N"
            // together with GetCurrentStepNumber.
            return _selectedAdjustmentMethod.Key == AdjustmentMethod.TwoPoints ? 2 : 1;
        }

        private int GetCurrentStepNumber()
        {
            // For TwoPoints the step number is the point index plus one, so 0 gives step 1 and 1
            // gives step 2. Single-step methods always report step 1, even LowerOffset whose point
            // index is 1.
            return _selectedAdjustmentMethod.Key == AdjustmentMethod.TwoPoints ? _adjPointIndex + 1 : 1;
        }

        /// <summary>
        /// The DTO is reused between runs. Each call overwrites the range, channel count, step
        /// count and channel list, so values from an earlier run cannot carry over.
        /// </summary>
        private void InitInputAiDTO(List<uint> chIndexes)
        {
            if (_inputAiDTO == null)
            {
                _inputAiDTO = new InputAiDTO();
            }

            _inputAiDTO.AnalogRange = _selectedRange;
            _inputAiDTO.NumberOfChannels = _aiModule.NumberOfChannels;
            _inputAiDTO.NumberOfSteps = GetNumberOfMeasurementSteps();
            _inputAiDTO.ChannelIndexes = chIndexes;
        }

        /// <summary>
        /// Fills the DTO for the current point and shows the input dialog. A cancel ends the run.
        /// Otherwise the user's edit is copied into the nominal properties. On the first point, the
        /// selected user adjustment is activated, old acquired values are cleared, and the driver
        /// channels are set unadjusted before the module starts measuring with the chosen digital
        /// value.
        /// </summary>
        private void StartAcquisition()
        {
            UpdateInputAiDTO();
            ShowAdjustmentInputAiDialog();
            if (_inputAiDTO.IsCancelled)
            {
                CancelAdjustment();
                return;
            }

            // Goes through the NominalDigitalUpper or NominalDigitalLower setter, so the range and
            // the physical text are updated just as for typed input.
            UpdateAdjustmentUserChanges();

            if (IsFirstPointToMeasure())
            {
                if (!_aiModule.ActivateSelectedUserAdjustment())
                {
                    // No channel has been changed yet in this run, so the status is returned to
                    // Idle without restoring EEPROM values.
                    _adjustmentStatus = AdjustmentStatus.Idle;
                    RaiseUpdatedStatus();
                    return;
                }

                // Clears the previous acquired values for the run's channels and the current
                // range, so the grid does not mix old and new results.
                ClearAcquiredValues(_inputAiDTO.ChannelIndexes);

                // If a channel cannot be set to unadjusted, nothing is started. The adjustment
                // ends, and the channels get their EEPROM values back.
                if (!SetDriverChannelsUnadjusted(_inputAiDTO.ChannelIndexes))
                {
                    _adjustmentStatus = AdjustmentStatus.Idle;
                    RaiseUpdatedStatus();
                    ResetAdjustmentChannelsWithEepromValues(_inputAiDTO.ChannelIndexes);
                    return;
                }
            }

            // UpdatedDigitalValue equals the current nominal digital point unless the user changed
            // it in the dialog.
            _aiModule.StartAcquisition(_inputAiDTO.UpdatedDigitalValue);
        }

        /// <summary>
        /// Single-point methods always count as the first point. For TwoPoints only index 0 does, so
        /// the second step keeps the values acquired in the first.
        /// </summary>
        private bool IsFirstPointToMeasure()
        {
            if (_selectedAdjustmentMethod.Key != AdjustmentMethod.TwoPoints)
            {
                return true;
            }

            return _adjPointIndex == 0;
        }

        /// <summary>
        /// Index 0 loads the upper point's values, defaults and label, and index 1 loads the lower
        /// point's. The opposite point's digital value and name go along so the dialog can reject
        /// an equal value. Initial and Updated start equal, which lets UpdateAdjustmentUserChanges
        /// detect an edit. IsCancelled is cleared each time because the DTO is reused.
        /// </summary>
        private void UpdateInputAiDTO()
        {
            _inputAiDTO.CurrentStepNumber = GetCurrentStepNumber();
            _inputAiDTO.AdjustmentPointName = AdjustmentCommon.AdjustmentPointNames[_adjPointIndex];
            _inputAiDTO.IsCancelled = false;

            if (_adjPointIndex == 0)
            {
                _inputAiDTO.DigitalValueOtherPoint = _nominalDigitalLower;
                _inputAiDTO.ValueNameOtherPoint = AdjustmentCommon.AdjustmentPointNames[1];

                _inputAiDTO.DefaultPhysicalValue = _selectedRange.PhysicalMaxAdjustment;
                _inputAiDTO.DefaultDigitalValue = _selectedRange.DigitalMaxAdjustment;
                _inputAiDTO.InitialDigitalValue = _nominalDigitalUpper;
                _inputAiDTO.UpdatedDigitalValue = _nominalDigitalUpper;
                _inputAiDTO.InitialPhysicalValue = _nominalPhysicalUpper;
                _inputAiDTO.UpdatedPhysicalValue = _nominalPhysicalUpper;
                _inputAiDTO.ValueName = LabelContentUpperValue;
            }
            else
            {
                _inputAiDTO.DigitalValueOtherPoint = _nominalDigitalUpper;
                _inputAiDTO.ValueNameOtherPoint = AdjustmentCommon.AdjustmentPointNames[0];

                _inputAiDTO.DefaultPhysicalValue = _selectedRange.PhysicalMinAdjustment;
                _inputAiDTO.DefaultDigitalValue = _selectedRange.DigitalMinAdjustment;
                _inputAiDTO.InitialDigitalValue = _nominalDigitalLower;
                _inputAiDTO.UpdatedDigitalValue = _nominalDigitalLower;
                _inputAiDTO.InitialPhysicalValue = _nominalPhysicalLower;
                _inputAiDTO.UpdatedPhysicalValue = _nominalPhysicalLower;
                _inputAiDTO.ValueName = LabelContentLowerValue;
            }
        }

        /// <summary>
        /// The EEPROM values are restored only when the point index is above 0. For TwoPoints this
        /// means the first acquisition has already set the channels unadjusted. For LowerOffset the
        /// index is 1 from the start, so even a cancel on the first dialog restores the channels.
        /// </summary>
        private void CancelAdjustment()
        {
            _adjustmentStatus = AdjustmentStatus.Idle;

            RaiseUpdatedStatus();

            AppendFormattedInfoText("Adjustment cancelled by user");

            if (_adjPointIndex > 0)
            {
                ResetAdjustmentChannelsWithEepromValues(_inputAiDTO.ChannelIndexes);
            }
        }

        /// <summary>
        /// Writes back only an edited value: to the upper point for index 0, otherwise to the lower
        /// point.
        /// </summary>
        private void UpdateAdjustmentUserChanges()
        {
            if (_inputAiDTO.InitialDigitalValue != _inputAiDTO.UpdatedDigitalValue)
            {
                if (_adjPointIndex == 0)
                {
                    NominalDigitalUpper = _inputAiDTO.UpdatedDigitalValue;
                }
                else
                {
                    NominalDigitalLower = _inputAiDTO.UpdatedDigitalValue;
                }
            }
        }

        private void ClearAcquiredValues(List<uint> channelIndexes)
        {
            foreach (var chIndex in channelIndexes)
            {
                _aiModule.SetAcquiredValuesToUnadjusted(_aiModule.ModuleIndex, chIndex, _selectedRange.RangeIndex);
            }
        }

        /// <summary>
        /// Stops at the first channel that fails and returns false; channels handled before it stay
        /// unadjusted until the caller restores them. An empty list would return false, but
        /// GetSelectedChannelIndices never passes one.
        /// </summary>
        private bool SetDriverChannelsUnadjusted(List<uint> channelIndexes)
        {
            var success = false;
            foreach (var chIndex in channelIndexes)
            {
                success = InitAiModuleChannelAdjustmentValuesToUnadjusted(chIndex, _selectedRange.RangeIndex);
                if (!success)
                {
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// Same stop-at-first-failure pattern as SetDriverChannelsUnadjusted, using the current
        /// range's index.
        /// </summary>
        private bool ResetAdjustmentChannelsWithEepromValues(List<uint> channelIndexes)
        {
            var success = false;
            foreach (var chIndex in channelIndexes)
            {
                success = ResetAiModuleChannelAdjustmentWithEepromValues(chIndex, _selectedRange.RangeIndex);
                if (!success)
                {
                    break;
                }
            }

            return success;
        }

        /// <summary>
        /// A new dialog view model is built per point around the shared DTO. The caller reads the
        /// DTO after this returns to learn what the user chose.
        /// </summary>
        private void ShowAdjustmentInputAiDialog()
        {
            var provideInputAiViewModel = new ProvideInputAiViewModel(_inputAiDTO);
            DialogProvider.ShowDialog(provideInputAiViewModel);
        }

        /// <summary>
        /// Stores the frame count and percent, and shows the percent as text, for example "42%".
        /// </summary>
        private void OnAcquisitionProgressChanged(object sender, AcquisitionProgressChangedEventArgs e)
        {
            _framesAcquired = e.FramesAcquired;
            ProgressPercent = e.Percent;
            AcquisitionInfo = $"{e.Percent}%";

            RaisePropertyChanged(() => AcquisitionInfo);
            RaisePropertyChanged(() => FramesAcquired);
        }


        private void OnAcquisitionStatusChanged(object sender, AcquisitionStatusChangedEventArgs e)
        {
            UpdateAcquisitionStatus(e.AcqStatus);
        }

        /// <summary>
        /// Every status is shown as "Acquisition " plus its name. Ended stores the acquired values
        /// first and then either starts the next TwoPoints point or finishes the run. Cancelled and
        /// Error finish the run and restore the EEPROM values of its channels, and Error also opens
        /// the info tab. Any other status only updates the text.
        /// </summary>
        private void UpdateAcquisitionStatus(AcquisitionStatus acqStatus)
        {
            AcquisitionInfo = "Acquisition " + acqStatus;
            RaisePropertyChanged(() => AcquisitionInfo);

            if (acqStatus == AcquisitionStatus.Ended)
            {
                ProgressPercent = 0;

                UpdateAcquiredValues();

                if (HasMoreMeasurementPoints())
                {
                    // The second point reuses the acquisition set up by InitAcquisition.
                    // StartAcquisition shows the dialog for the lower point and, because the index
                    // is no longer 0, skips the unadjusted-setup steps.
                    _adjPointIndex++;
                    StartAcquisition();
                }
                else
                {
                    _adjustmentStatus = AdjustmentStatus.Idle;
                    RaiseUpdatedStatus();
                    AppendFormattedInfoText("Adjustment ended");
                }
            }
            else if (acqStatus == AcquisitionStatus.Cancelled || acqStatus == AcquisitionStatus.Error)
            {
                _adjustmentStatus = AdjustmentStatus.Idle;
                RaiseUpdatedStatus();

                AppendFormattedInfoText("Adjustment ended with status: " + acqStatus);
                // The driver channels set to unadjusted for the measurement get their EEPROM
                // values back.
                ResetAdjustmentChannelsWithEepromValues(_inputAiDTO.ChannelIndexes);

                if (acqStatus == AcquisitionStatus.Error)
                {
                    SelectedTabItemIndex = _tabItemIndexInfo;
                }
            }
        }

        /* For measure method AdjustmentMethod.TwoPoints: "true" for first of the two measurements, which sets the upper adjustment value */
        private bool HasMoreMeasurementPoints()
        {
            // This is true only for TwoPoints while the current index is below the last point
            // index. With two adjustment points, it is true after index 0 and false after index 1.
            // Single-point methods always end after one acquisition.
            return _selectedAdjustmentMethod.Key == AdjustmentMethod.TwoPoints &&
                   _adjPointIndex < AdjustmentCommon.NumberOfAdjustmentPoints - 1;
        }

        /// <summary>
        /// Refreshes every command that has a CanExecute, plus the two status properties. Close and
        /// help are left out because they have no condition.
        /// </summary>
        private void RaiseUpdatedStatus()
        {
            OpenAdjustmentFileCommand.RaiseCanExecuteChanged();
            SaveAdjustmentToFileCommand.RaiseCanExecuteChanged();
            StartNewAdjustmentCommand.RaiseCanExecuteChanged();
            StopAcquisitionCommand.RaiseCanExecuteChanged();
            ApplyAcquisitionValuesCommand.RaiseCanExecuteChanged();
            WriteDriverValuesToEepromCommand.RaiseCanExecuteChanged();
            DiscardAcquisitionValuesCommand.RaiseCanExecuteChanged();
            ReloadProgramStartValuesCommand.RaiseCanExecuteChanged();
            ReloadEepromValuesCommand.RaiseCanExecuteChanged();
            SetChannelsAndRangeCommand.RaiseCanExecuteChanged();

            SelectAllCommand.RaiseCanExecuteChanged();
            SelectNoneCommand.RaiseCanExecuteChanged();
            SelectInvertCommand.RaiseCanExecuteChanged();
            LoadFactoryAdjustmentValuesCommand.RaiseCanExecuteChanged();

            RaisePropertyChanged(() => IsEnabled);
            RaisePropertyChanged(() => IsAdjustmentStatusIdle);
        }

        /// <summary>
        /// The first nominal passed is the point just measured and the second is the other point.
        /// For example, with upper 60000 and lower 5000, index 0 passes (60000, 5000) and index 1
        /// passes (5000, 60000). The adjustment part for the current index is passed with them.
        /// </summary>
        private void UpdateAcquiredValues()
        {
            uint nominalDigital1;
            uint nominalDigital2;

            if (_adjPointIndex == 0)
            {
                nominalDigital1 = _nominalDigitalUpper;
                nominalDigital2 = _nominalDigitalLower;
            }
            else
            {
                nominalDigital1 = _nominalDigitalLower;
                nominalDigital2 = _nominalDigitalUpper;
            }

            _aiModule.UpdateAcquiredValues(_selectedAdjustmentMethod.Key, 
                AdjustmentCommon.AdjusmentParts[_adjPointIndex],
                nominalDigital1, 
                nominalDigital2, 
                _selectedRange.RangeIndex);
        }

        #endregion Acquisition methods

        /// <summary>
        /// Only check changes matter. They recompute the frame length, which the module then
        /// reports back through FrameLength.
        /// </summary>
        private void OnChannelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                UpdateNumberOfSelectedChannels();
            }
        }

        /// <summary>
        /// Dispatches on the module's property names. FrameLength and NumberOfFrames are re-raised
        /// under the same name for this view model's matching properties and also refresh the
        /// total. The adjustment ids update their property rows, InfoText is appended to the info
        /// output, and ErrorText is shown through ShowErrorInfo.
        /// </summary>
        private void OnAiModulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActualSampleFrequency")
            {
                ActualSampleFrequencyText = AdqCommon.FormatDoubleValue(_aiModule.ActualSampleFrequency, "Hz");
                RaisePropertyChanged(() => ActualSampleFrequencyText);
            }
            else if (e.PropertyName == "FrameLength")
            {
                RaisePropertyChanged(e.PropertyName);
                UpdateTotalNumberOfValues();
            }
            else if (e.PropertyName == "NumberOfFrames")
            {
                RaisePropertyChanged(e.PropertyName);
                UpdateTotalNumberOfValues();
            }
            else if (e.PropertyName == "SelectedAdjustment")
            {
                UpdateSelectedAdjustmentID();
            }
            else if (e.PropertyName == "AdjustmentOnBoot")
            {
                UpdateAdjustmentIdOnBoot();
            }
            else if (e.PropertyName == "InfoText")
            {
                AppendFormattedInfoText(_aiModule.InfoText);
            }
            else if (e.PropertyName == "ErrorText")
            {
                ShowErrorInfo(_aiModule.ErrorText);
            }
        }
    }
}
