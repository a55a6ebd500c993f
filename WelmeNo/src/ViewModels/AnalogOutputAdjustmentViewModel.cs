/*
 * Runs a two-point adjustment for the output modules of one board. The user picks a module and
 * then a range, edits the nominal upper and lower points, and writes each nominal digital value to
 * the module. The user then types the physical value actually measured and applies it, and once
 * both points are applied pushes them to the driver and on to EEPROM. Module selection, range
 * selection and the text setters all feed shared state: _activeModule, _selectedRange, the
 * written/applied flags and _errorInfo, which the CanExecute methods read. Messenger messages and
 * module PropertyChanged events bring results back into the MeasuredItemRows grid.
 */
using WelmeNo.Models;
using WelmeNo.Utility;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using WelmeNo.Messages;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using GalaSoft.MvvmLight;

namespace WelmeNo.ViewModels
    {
    /// <summary>
    /// Implements the analog output adjustment functionality
    /// </summary>
    public class AnalogOutputAdjustmentViewModel : AdjustmentViewModel, IDataErrorInfo
        {
        /// <summary>
        /// The board whose AoModules list the selector shows and whose name, index, IDs and serial
        /// number fill the fixed property rows and the export file name.
        /// </summary>
        private readonly Board _board;
        /// <summary>
        /// A written flag turns true only when WriteValue reports success for that point. It gates
        /// the Apply command of that point, and while both flags are false the next output first
        /// resets the driver to unadjusted. UpdateAdjustmentSettings clears all four flags on each
        /// range change.
        /// </summary>
        private bool _isUpperValueWritten;
        /// <summary>
        /// An applied flag is cleared by each output of its point and set from module messages, so
        /// ApplyAcquisitionValuesToDriverCommand becomes enabled only after both points were output
        /// and reported back as applied.
        /// </summary>
        private bool _isUpperValueApplied;
        private bool _isLowerValueWritten;
        private bool _isLowerValueApplied;
        /// <summary>
        /// The digital value sent by the last successful output of each point. Apply uses this
        /// rather than the current nominal value, which the user may have edited after the output.
        /// </summary>
        private uint _writtenUpperValue;
        private uint _writtenLowerValue;
        /// <summary>
        /// The module every command works on, assigned only in ActivateModule. _selectedAoModule
        /// follows the selector and can differ briefly while unsaved changes are checked, or be
        /// reverted if the user cancels.
        /// </summary>
        private AoModule _activeModule;
        private AoModule _selectedAoModule;
        /// <summary>
        /// Range of _activeModule in use. Null disables IsEnabled and every range-dependent
        /// command, and makes the nominal setters ignore input.
        /// </summary>
        private AnalogModuleRange _selectedRange;
        /// <summary>
        /// Each nominal point is held twice: as the number used for conversions and as the
        /// formatted text bound to the UI. After a failed validation the text holds the raw input
        /// instead of the formatted number.
        /// </summary>
        private double _nominalPhysicalUpper;
        private string _nominalPhysicalUpperText;
        private uint _nominalDigitalUpper;
        private double _nominalPhysicalLower;
        private string _nominalPhysicalLowerText;
        private uint _nominalDigitalLower;
        /// <summary>
        /// The actual texts hold exactly what the user typed, including invalid input. Only a valid
        /// parse reaches ActualDigitalUpper or ActualDigitalLower.
        /// </summary>
        private string _actualPhysicalUpperText;
        private string _actualPhysicalLowerText;

        /// <summary>
        /// Command that closes the window.
        /// </summary>
        public RelayCommand<IClosable> CloseWindowCommand { get; private set; }

        /// <summary>
        /// Command that imports an adjustment file.
        /// </summary>
        public RelayCommand OpenAdjustmentFileCommand { get; private set; }

        /// <summary>
        /// Command that exports the adjustment to a file.
        /// </summary>
        public RelayCommand SaveAdjustmentToFileCommand { get; private set; }

        /// <summary>
        /// Command that resets the module.
        /// </summary>
        public RelayCommand ResetModuleCommand { get; private set; }

        /// <summary>
        /// Command that writes an d on-scaled value to the module
        /// </summary>
        public RelayCommand OutputUpperValueCommand { get; private set; }

        /// <summary>
        /// Command that takes the written value as the value for the actual adjustment upper point
        /// </summary>
        public RelayCommand ApplyUpperValueCommand { get; private set; }

        /// <summary>
        /// Command that writes an d on-scaled value to the module
        /// </summary>
        public RelayCommand OutputLowerValueCommand { get; private set; }

        /// <summary>
        /// Command that takes the written value as the value for the actual adjustment lower point
        /// </summary>
        public RelayCommand ApplyLowerValueCommand { get; private set; }

        /// <summary>
        /// Command that applies the actual adjustment data to the driver.
        /// </summary>
        public RelayCommand ApplyAcquisitionValuesToDriverCommand { get; private set; }

        /// <summary>
        /// Command that writes the driver adjustment data to the EEPROM.
        /// </summary>
        public RelayCommand WriteDriverValuesToEepromCommand { get; private set; }

        /// <summary>
        /// Command that loads the factory values to the driver.
        /// </summary>
        public RelayCommand LoadFactoryAdjustmentValuesCommand { get; private set; }

        /// <summary>
        /// Command that discards the actual adjustment data.
        /// </summary>
        public RelayCommand DiscardAcquisitionValuesCommand { get; private set; }

        /// <summary>
        /// Command that reloads the program start adjustment data.
        /// </summary>
        public RelayCommand ReloadProgramStartValuesCommand { get; private set; }

        /// <summary>
        /// Command that reloads the program start adjustment data from the EEPROM.
        /// </summary>
        public RelayCommand ReloadEepromValuesCommand { get; private set; }
        /// <summary>
        /// Command to open the help file for the application.
        /// </summary>
        public RelayCommand OpenAppHelpFileCommand { get; private set; }

        /// <summary>
        /// Contains properties of the selected module
        /// </summary>
        public ObservableCollection<NameValueItem> ModuleProperties { get; } = new ObservableCollection<NameValueItem>();

        /// <summary>
        /// Contains the rows of the adjustment data grid
        /// </summary>
        public ObservableCollection<SingleMeasuredItemViewModel> MeasuredItemRows { get; } = new ObservableCollection<SingleMeasuredItemViewModel>();

        /// <summary>
        /// c'téor
        /// </summary>
        /// <param name="adjustmentIo">Implements the module interaction functions.</param>
        /// <param name="board">The board where the module belongs to</param>
        public AnalogOutputAdjustmentViewModel(AdjustmentIO adjustmentIo, Board board) : base(adjustmentIo)
            {
            // _board must be set first, because the module data and the fixed property rows are
            // built from it.
            _board = board;
            // Each module stores its adjustment id at adjustment start here.
            // SetAdjustmentIdToIdOnStart later restores that id when the module is left or the
            // window closes.
            InitAoModulesAdjustmentData();

            InitSettingsProperties();

            // The commands must exist before RegisterMessages, because both message handlers call
            // RaiseCanExecuteChanged on them. The grid rows must exist before any value update,
            // since UpdateMeasuredItemValue looks rows up with First.
            InitCommands();
            RegisterMessages();

            InitAoModulePropertiesItems();
            InitMeasuredItemRows();
            }

        /// <summary>
        /// Registers the adjustment message.
        /// </summary>
        private void RegisterMessages()
            {
            // Both registrations use this view model as recipient, so the single Unregister(this)
            // in OnWindowClosing removes them together.
            Messenger.Default.Register<AdjustmentDataUpdatedMessage>(this, OnAdjustmentDataUpdatedMessageReceived);
            Messenger.Default.Register<AcquiredValuesUpdatedMessage>(this, OnAcquiredValuesUpdatedMessageReceived);
            }

        /// <summary>
        /// Is called when the message is received
        /// </summary>
        /// <param name="obj"></param>
        private void OnAdjustmentDataUpdatedMessageReceived(AdjustmentDataUpdatedMessage obj)
            {
            // Only acquisition data updates the applied flags. Index 2 is the upper point and
            // index 1 the lower, the same mapping UpdateMeasuredItemValues uses for the grid.
            // Driver and EEPROM data only refresh their own grid rows.
            if (obj.AdjValueType == AdjustmentValueType.Acquisition) 
                {
                _isUpperValueApplied = obj.AdjustmentIoData.DigitalAdjValues.IsActual2Applied;
                _isLowerValueApplied = obj.AdjustmentIoData.DigitalAdjValues.IsActual1Applied;
                }

            UpdateMeasuredItemValues(obj.AdjustmentIoData, obj.AdjValueType);
            }

        /// <summary>
        /// Handles values for a single point: the applied flag of that point and its Apply command
        /// are refreshed first, then only that point's grid rows are rewritten.
        /// </summary>
        private void OnAcquiredValuesUpdatedMessageReceived(AcquiredValuesUpdatedMessage obj)
            {
            // Any part other than Upper is treated as the lower point here.
            if (obj.AcquiredValues.AdjustmentPart == AdjustmentPart.Upper)
                {
                _isUpperValueApplied = obj.AcquiredValues.IsActualValueApplied;
                ApplyUpperValueCommand.RaiseCanExecuteChanged();
                }
            else
                {
                _isLowerValueApplied = obj.AcquiredValues.IsActualValueApplied;
                ApplyLowerValueCommand.RaiseCanExecuteChanged();
                }

            UpdateMeasuredItemValues(obj.AcquiredValues);
            }

        /// <summary>
        /// A null window is ignored, so the command can be bound without a command parameter.
        /// </summary>
        private void CloseWindowExecute(IClosable window)
            {
            if (window != null)
                window.Close();
            }

        /// <summary>
        /// Init all commands
        /// </summary>
        private void InitCommands()
            {
            // The trailing false is MvvmLight's keepTargetAlive argument. CloseWindowCommand and
            // OpenAppHelpFileCommand have no CanExecute and are always enabled. The enabled state
            // of the other commands is refreshed by the explicit RaiseCanExecuteChanged calls made
            // throughout this class after the state they read changes.
            CloseWindowCommand = new RelayCommand<IClosable>(CloseWindowExecute, false);
            OpenAdjustmentFileCommand = new RelayCommand(OpenAdjustmentFileExecute, CanOpenAdjustmentFileExecute, false);
            SaveAdjustmentToFileCommand = new RelayCommand(SaveAdjustmentToFileExecute, CanSaveAdjustmentToFileExecute, false);
            ResetModuleCommand = new RelayCommand(ResetModuleExecute, CanResetModuleExecute, false);
            OutputUpperValueCommand = new RelayCommand(OutputUpperValueExecute, CanOutputUpperValueExecute, false);
            ApplyUpperValueCommand = new RelayCommand(ApplyUpperValueExecute, CanApplyUpperValueExecute, false);
            OutputLowerValueCommand = new RelayCommand(OutputLowerValueExecute, CanOutputLowerValueExecute, false);
            ApplyLowerValueCommand = new RelayCommand(ApplyLowerValueExecute, CanApplyLowerValueExecute, false);
            ApplyAcquisitionValuesToDriverCommand = new RelayCommand(ApplyAcquisitionValuesToDriverExecute, CanApplyAcquisitionValuesToDriverExecute, false);
            WriteDriverValuesToEepromCommand = new RelayCommand(WriteDriverValuesToEepromExecute, CanWriteDriverValuesToEepromExecute, false);
            LoadFactoryAdjustmentValuesCommand = new RelayCommand(LoadFactoryAdjustmentValuesExecute, CanLoadFactoryAdjustmentValuesExecute, false);
            DiscardAcquisitionValuesCommand = new RelayCommand(DiscardAcquisitionValuesExecute, CanDiscardAcquisitionValuesExecute, false);
            ReloadProgramStartValuesCommand = new RelayCommand(ReloadProgramStartValuesExecute, CanReloadProgramStartValuesExecute, false);
            ReloadEepromValuesCommand = new RelayCommand(ReloadEepromValuesExecute, CanReloadEepromValuesExecute, false);
            OpenAppHelpFileCommand = new RelayCommand(OpenAppHelpFileExecute, false);
            }

        private bool CanLoadFactoryAdjustmentValuesExecute()
            {
            // Factory load needs a range index to load into, as well as a module.
            return _activeModule != null && _selectedRange != null;
            }

        private void LoadFactoryAdjustmentValuesExecute()
            {
            // Both the factory load and the file import rely on a selected range, which their
            // CanExecute checks too.
            LoadAoFactoryAdjustmentValues(_selectedRange.RangeIndex);
            }

        private bool CanSaveAdjustmentToFileExecute()
            {
            // Export needs only a module; it writes the module's EEPROM adjustment, not a single
            // range.
            return _activeModule != null;
            }

        private void SaveAdjustmentToFileExecute()
            {
            // The file name joins the selected user adjustment, the board model, the serial number
            // as eight upper-case hex digits, the module index and today's date as yyyy-MM-dd. For
            // example, a serial number of 43981 appears as 0x0000ABCD. No extension is added here.
            var fileName = $"Adjustment {_activeModule.SelectedUserAdjustment.Value} {_board.ModelName} 0x{_board.SerialNr:X8} Module {_activeModule.ModuleIndex} {DateTime.Now.ToString("yyyy-MM-dd")}";
            ExportEepromAdjustmentToXml(_activeModule, fileName);
            }

        private bool CanOpenAdjustmentFileExecute()
            {
            return _activeModule != null && _selectedRange != null;
            }

        private void OpenAdjustmentFileExecute()
            {
            OpenAdjustmentFile();
            }

        /// <summary>
        ///     Opens a dialog to open an xml adjustment file
        /// </summary>
        private void OpenAdjustmentFile()
            {
            // The import targets the selected range index. CanOpenAdjustmentFileExecute ensures
            // that both the module and the range are set before this runs.
            ImportEepromAdjustmentFromXml(_activeModule, _selectedRange.RangeIndex);
            }

        private bool CanResetModuleExecute()
            {
            return _activeModule != null;
            }

        private void ResetModuleExecute()
            {
            // Reset acts on the whole module and does not touch the written/applied flags held
            // here.
            _activeModule.Reset();
            }

        /// <summary>
        /// Enabled once a range exists and none of the four edited text properties has a pending
        /// error. All four share _errorInfo, so an error in any of them blocks both output
        /// commands.
        /// </summary>
        private bool CanOutputUpperValueExecute()
            {
            if (_selectedRange == null)
                return false;

            return _errorInfo.Count == 0;
            }

        private void OutputUpperValueExecute()
            {
            // If the driver reset to unadjusted fails, nothing is written and the flags stay as
            // they were.
            if (!SetDriverUnadjusted())
                return;

            // The nominal value is written, and it is recorded as the written value only if
            // WriteValue reports success.
            _isUpperValueWritten = _activeModule.WriteValue(_nominalDigitalUpper);
            if (_isUpperValueWritten)
                {
                _writtenUpperValue = _nominalDigitalUpper;
                AppendFormattedInfoText($"Module {_activeModule.ModuleIndex} output upper value digital {_nominalDigitalUpper}, physical {_nominalPhysicalUpperText}{_selectedRange.UnitSymbol}");
                }

            // This is cleared even if the write failed. A new output invalidates any earlier apply
            // of this point, so both the Apply command and ApplyAcquisitionValuesToDriverCommand
            // must be re-evaluated.
            _isUpperValueApplied = false;
            ApplyUpperValueCommand.RaiseCanExecuteChanged();
            ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
            }

        /// <summary>
        /// Applying requires a successful output of this point since the last range change, plus
        /// error-free input.
        /// </summary>
        private bool CanApplyUpperValueExecute()
            {
            if (_selectedRange == null)
                return false;

            return _errorInfo.Count == 0 && _isUpperValueWritten;
            }

        private void ApplyUpperValueExecute()
            {
            // The module gets the digital value that was output together with the digital
            // equivalent of the measured actual value. The log line shows the actual text as the
            // user typed it.
            _activeModule.UpdateAcquiredValue(AdjustmentPart.Upper, _writtenUpperValue, ActualDigitalUpper, _selectedRange.RangeIndex);
            AppendFormattedInfoText($"Apply actual upper value digital {ActualDigitalUpper}, physical {_actualPhysicalUpperText}{_selectedRange.UnitSymbol}");
            }

        private bool CanOutputLowerValueExecute()
            {
            if (_selectedRange == null)
                return false;

            return _errorInfo.Count == 0;
            }

        private void OutputLowerValueExecute()
            {
            if (!SetDriverUnadjusted())
                return;

            _isLowerValueWritten = _activeModule.WriteValue(_nominalDigitalLower);
            if (_isLowerValueWritten)
                {
                _writtenLowerValue = _nominalDigitalLower;
                AppendFormattedInfoText($"Module {_activeModule.ModuleIndex} output lower value digital {_nominalDigitalLower}, physical {_nominalPhysicalLowerText}{_selectedRange.UnitSymbol}");
                }

            _isLowerValueApplied = false;
            ApplyLowerValueCommand.RaiseCanExecuteChanged();
            ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
            }

        /// <summary>
        /// Returns true without touching the driver once any point has been written since the last
        /// range change. Example: after a range change both flags are false, so Output Upper resets
        /// the driver first. A following Output Lower finds the upper flag true and skips the
        /// reset. A failed reset returns false.
        /// </summary>
        private bool SetDriverUnadjusted()
            {
            var result = true;

            if (!_isLowerValueWritten && !_isUpperValueWritten)
                result = InitAoModuleAdjustmentValuesToUnadjusted(_selectedRange.RangeIndex);

            return result;
            }

        private void OpenAppHelpFileExecute()
            {
            // AppHelpFile and StartProcess come from the base class.
            StartProcess(AppHelpFile);
            }

        private bool CanApplyLowerValueExecute()
            {
            if (_selectedRange == null)
                return false;

            return _errorInfo.Count == 0 && _isLowerValueWritten;
            }

        private void ApplyLowerValueExecute()
            {
            _activeModule.UpdateAcquiredValue(AdjustmentPart.Lower, _writtenLowerValue, ActualDigitalLower, _selectedRange.RangeIndex);
            AppendFormattedInfoText($"Applied actual lower value digital {ActualDigitalLower}, physical {_actualPhysicalLowerText}{_selectedRange.UnitSymbol}");
            }

        /// <summary>
        /// Both applied flags must be true. Module messages set them, and each output clears its
        /// own, so re-outputting either point disables this command until that point is applied
        /// again.
        /// </summary>
        private bool CanApplyAcquisitionValuesToDriverExecute()
            {
            if (_selectedRange == null)
                return false;

            return _isLowerValueApplied && _isUpperValueApplied;
            }

        private void ApplyAcquisitionValuesToDriverExecute()
            {
            // The info line is logged only when ApplyAoAdjustmentDataToDriver reports success for
            // the selected range.
            if (ApplyAoAdjustmentDataToDriver(_selectedRange.RangeIndex))
                AppendFormattedInfoText($"Module {_activeModule.ModuleIndex} values written to driver");
            }

        private bool CanWriteDriverValuesToEepromExecute()
            {
            // This command and the discard and reload commands below check only the range. They
            // rely on a range always belonging to the active module.
            return _selectedRange != null;
            }

        private void WriteDriverValuesToEepromExecute()
            {
            WriteDriverValuesToEeprom(_selectedRange.RangeIndex);
            }

        private void WriteDriverValuesToEeprom(uint selectedRangeIndex)
            {
            // The async work is started and not awaited, so this returns before the EEPROM write
            // completes.
            WriteDriverValuesToEepromAsync(_activeModule, selectedRangeIndex);
            }

        /// <summary>
        /// The chain runs on a pool thread through Task.Run, so the UI thread is not blocked. Each
        /// step needs the previous one, and the first false ends the chain without any message from
        /// this method. Being async void, it gives callers nothing to wait on.
        /// </summary>
        private async void WriteDriverValuesToEepromAsync(AoModule aoModule, uint selectedRangeIndex)
            {
            var result = await Task.Run(() =>
            {
                // The boot adjustment id is set before the driver values are saved.
                SetDefaultAdjustmentIdOnBoot(aoModule.AdjustmentOnBoot);

                var driverWritten = SaveDriverAdjustmentsToEeprom();
                if (!driverWritten)
                    return false;

                // After saving, the adjustment is reloaded from EEPROM and the module values for
                // the range are read again.
                var reloaded = ReloadAdjustmentFromEeprom();
                if (!reloaded)
                    return false;

                var valuesToDisplay = ReadModuleAdjustmentValues(selectedRangeIndex);
                if (!valuesToDisplay)
                    return false;

                return true;
            });

            // The await resumes on the captured context. When started from the UI thread, the log
            // line is therefore written there, and only a fully successful chain is logged.
            if (result)
                AppendFormattedInfoText($"Module {aoModule.ModuleIndex} driver values written to EEPROM");
            }

        private bool CanDiscardAcquisitionValuesExecute()
            {
            return _selectedRange != null;
            }

        private void DiscardAcquisitionValuesExecute()
            {
            // Only the selected range of the active module is reset to unadjusted acquisition
            // values.
            _activeModule.SetAcquiredValuesToUnadjusted(_activeModule.ModuleIndex, _selectedRange.RangeIndex);
            }

        private bool CanReloadProgramStartValuesExecute()
            {
            return _selectedRange != null;
            }

        private void ReloadProgramStartValuesExecute()
            {
            // The acquisition values of the selected range are reloaded from the module's original
            // EEPROM values.
            _activeModule.ReloadOriginalEepromValuesToAcquisition(_activeModule.ModuleIndex, _selectedRange.RangeIndex);
            }

        private bool CanReloadEepromValuesExecute()
            {
            return _selectedRange != null;
            }

        private void ReloadEepromValuesExecute()
            {
            // Only Yes starts the background reload. The current range index is passed, so the
            // same range is read again afterwards.
            var resultDialog = DialogProvider.ShowConfirmationMessage("The EEPROM values will replace the values of all ranges.\nThe adjustment values are cleared.\n\nDo you want to reload the values?");
            if (resultDialog == MessageBoxResult.Yes)
                ReadInitialAdjustmentValuesFromEepromAsync(_selectedRange.RangeIndex);
            }

        /// <summary>
        ///     Actions before the window is closing
        /// </summary>
        /// <param name="e"></param>
        public void OnWindowClosing(object sender, CancelEventArgs e)
            {
            // When the unsaved-changes dialog is cancelled, e.Cancel keeps the window open with
            // all handlers still attached. Otherwise the module handler is removed and its start
            // adjustment id restored. All messenger registrations and base property handlers are
            // then dropped, so the closed view model no longer reacts. Answering Yes starts an
            // EEPROM write that continues after this returns.
            if (_activeModule != null)
                {
                if (!CheckUserChanges())
                    {
                    e.Cancel = true;
                    return;
                    }

                _activeModule.PropertyChanged -= OnAoModulePropertyChanged;
                _activeModule.SetAdjustmentIdToIdOnStart();
                }

            Messenger.Default.Unregister(this);
            RemovePropertyChangedEventHandler();
            }

        public List<AoModule> AoModules
            {
            get
                {
                // This is the board's own list, handed out as is.
                return _board.AoModules;
                }
            }

        public AoModule SelectedAoModule
            {
            get
                {
                return _selectedAoModule;
                }
            set
                {
                // Setting the same module again does nothing. The new module is stored before the
                // check, so the selector keeps showing it while the dialog is open.
                if (_selectedAoModule != value)
                    {
                    AoModule oldModule = _selectedAoModule;
                    _selectedAoModule = value;

                    // Check user changes before activating a new module
                    if (oldModule != null)
                        {
                        // A false result means the user cancelled, and _activeModule has not
                        // changed at that point.
                        if (!CheckUserChanges())
                            {
                            // The revert is queued at ContextIdle, after pending dispatcher work
                            // such as the current selection change has been processed. The
                            // notification then moves the selector back to the old module.
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _selectedAoModule = oldModule;
                                RaisePropertyChanged(() => SelectedAoModule);
                            }), System.Windows.Threading.DispatcherPriority.ContextIdle);
                            return;
                            }

                        // _activeModule is still the previous module here. Its handler is removed
                        // and its start adjustment id restored before ActivateModule replaces it.
                        _activeModule.PropertyChanged -= OnAoModulePropertyChanged;
                        _activeModule.SetAdjustmentIdToIdOnStart();
                        }

                    // With no previous module, no check is needed and activation follows directly.
                    RaisePropertyChanged(() => SelectedAoModule);
                    ActivateModule(value);
                    }
                }
            }

        private void ActivateModule(AoModule selectedModule)
            {
            _activeModule = selectedModule;
            // A null module is accepted. SetModule receives null, the module property rows are
            // cleared and Ranges becomes null.
            _adjustmentIo.SetModule(_activeModule);

            // These calls activate the selected user adjustment and the boot adjustment.
            // UpdateModulePropertiesItems runs after them so the id rows show the values they set.
            InitAdjustmentData();
            DetectSupportedUserCalibrations(_activeModule);

            UpdateModulePropertiesItems();
            // Ranges is a computed property, so the range list only refreshes through this
            // notification.
            RaisePropertyChanged(() => Ranges);

            // A module seen for the first time is read from EEPROM in the background with
            // InvalidIndex, and that read selects the only range itself when it finishes. A module
            // already read that has a single range gets it selected at once. With several ranges
            // the user must choose one.
            if (_activeModule != null)
                {
                AppendFormattedInfoText($"Selected module {_activeModule.ModuleIndex}");

                // Register for changes done by the UI
                _activeModule.PropertyChanged += OnAoModulePropertyChanged;

                // Values of the driver already known?
                if (!_activeModule.AdjustmentValuesInitialized)
                    ReadInitialAdjustmentValuesFromEepromAsync(AdqCommon.InvalidIndex);
                else if (_activeModule.NumberOfRanges == 1)     // Select the only available range.
                    {
                    SelectedRange = _activeModule.ModuleRanges[0];
                    }
                }

            // Only the commands that depend on the module alone are refreshed here.
            // Range-dependent commands are refreshed by the SelectedRange setter.
            ResetModuleCommand.RaiseCanExecuteChanged();
            OpenAdjustmentFileCommand.RaiseCanExecuteChanged();
            SaveAdjustmentToFileCommand.RaiseCanExecuteChanged();
            LoadFactoryAdjustmentValuesCommand.RaiseCanExecuteChanged();
            }

        private void DetectSupportedUserCalibrations(AoModule selectedModule)
            {
            if (selectedModule == null)
                return;

            // The supported user calibrations must be detected before the boot adjustment choices
            // are built from UserAdjustments.
            selectedModule.DetectSupportedUserCalibrations();
            InitBootAdjustmentIds(selectedModule.UserAdjustments);
            }

        /// <summary>
        /// Returns true when nothing changed, or when the user answered Yes or No. Returns false on
        /// Cancel or any other answer, and callers treat false as "stay on the current module" or
        /// "keep the window open".
        /// </summary>
        private bool CheckUserChanges()
            {
            // An empty or null change text means nothing needs to be saved.
            var changedInformation = GetModuleAdjustmentChangedText();
            var result = string.IsNullOrEmpty(changedInformation);

            if (!result)
                {
                var question = $"The following values have changed:{Environment.NewLine}" + changedInformation + $"{Environment.NewLine}Do you want to write the values to the EEPROM?";
                // Three answers are possible here: Yes, No and Cancel.
                var dialogResult = DialogProvider.ShowConfirmationCancelMessage(question);
                if (dialogResult == MessageBoxResult.Yes)
                    {
                    SetDefaultAdjustmentIdOnBoot(_activeModule.AdjustmentOnBoot);
                    // Without a selected range, InvalidIndex is passed on to the step that
                    // re-reads module values after the write.
                    WriteDriverValuesToEeprom(_selectedRange?.RangeIndex ?? AdqCommon.InvalidIndex);
                    result = true;
                    }
                else if (dialogResult == MessageBoxResult.No)
                    {
                    // No discards changes: the driver is reloaded from EEPROM, the start id is
                    // restored and the module is marked uninitialised, so its next activation
                    // reads the EEPROM again.
                    ReloadAdjustmentFromEeprom();
                    _activeModule.SetAdjustmentIdToIdOnStart();
                    _activeModule.AdjustmentValuesInitialized = false;
                    result = true;
                    }
                }

            return result;
            }

        private string GetModuleAdjustmentChangedText()
            {
            // The text combines the driver values changed against AdjustmentLevelType.Initial with
            // the boot adjustment change from the base class. If both parts are empty, the result
            // is empty.
            return _activeModule.GetDriverAdjustmentValuesChangedText(AdjustmentLevelType.Initial) + GetModuleAdjustmentChangedText(_activeModule.AdjustmentOnBoot);
            }

        /// <summary>
        ///     Initialize the adjustment information of the module and the binding to the UI
        /// </summary>
        private void InitAdjustmentData()
            {
            // Without a module, only the notification below runs, and the boot selection keeps its
            // previous value.
            if (_activeModule != null)
                {
                _activeModule.InitAdjustmentData();
                _activeModule.ActivateSelectedUserAdjustment();

                InitDefaultAdjustmentIdOnBoot();
                // The base-class backing field is set directly, and the notification below updates
                // the bound selector.
                _selectedBootAdjustment = _activeModule.AdjustmentOnBoot;
                }

            RaisePropertyChanged(() => SelectedBootAdjustment);
            }

        /// <summary>
        /// Start adjustment ids are recorded for all modules up front, not only for modules that
        /// get activated.
        /// </summary>
        private void InitAoModulesAdjustmentData()
            {
            foreach (var module in _board.AoModules)
                module.InitAdjustmentIdOnAdjustmentStart();
            }

        /// <summary>
        /// Contains all available ranges of the selected module
        /// </summary>
        public List<AnalogModuleRange> Ranges
            {
            get
                {
                // Null when no module is active, which leaves the range selector empty.
                if (_activeModule != null)
                    return _activeModule.ModuleRanges;

                return null;
                }
            }

        public AnalogModuleRange SelectedRange
            {
            get
                {
                return _selectedRange;
                }
            set
                {
                if (_selectedRange != value)
                    {
                    // The field is assigned first, because every step below and the grid updates
                    // reached through module messages read _selectedRange.
                    _selectedRange = value;
                    // Setting null clears the range property rows and the grid values, and resets
                    // the labels to names without units.
                    UpdateModuleRangePropertiesItems();
                    UpdateSettingsProperties();
                    UpdateAdjustmentSettings();
                    UpdateMeasuredItemNames();
                    // The module reload is requested last, after the labels, nominal and actual
                    // values and grid names match the new range.
                    InitMeasuredItemValuesForRange();

                    if (_selectedRange != null)
                        {
                        AppendFormattedInfoText($"Selected range {_selectedRange.RangeIndex}");
                        }

                    RaisePropertyChanged(() => SelectedRange);
                    RaiseUpdatedStatus();

                    OpenAdjustmentFileCommand.RaiseCanExecuteChanged();
                    LoadFactoryAdjustmentValuesCommand.RaiseCanExecuteChanged();
                    DiscardAcquisitionValuesCommand.RaiseCanExecuteChanged();
                    ReloadProgramStartValuesCommand.RaiseCanExecuteChanged();
                    ReloadEepromValuesCommand.RaiseCanExecuteChanged();
                    ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
                    WriteDriverValuesToEepromCommand.RaiseCanExecuteChanged();
                    }
                }
            }

        private void UpdateAdjustmentSettings()
            {
            RaisePropertyChanged(() => DigitalMinAdjustment);
            RaisePropertyChanged(() => DigitalMaxAdjustment);

            // Each range change starts the adjustment over: nominal points come from the range,
            // and the actual fields are prefilled with them. Without a range everything is zeroed.
            if (_selectedRange != null)
                {
                _nominalDigitalUpper = _selectedRange.NominalDigitalUpper;
                _nominalPhysicalUpper = _selectedRange.NominalPhysicalUpper;
                _nominalPhysicalUpperText = AdqCommon.FormatPhysicalValue(_nominalPhysicalUpper);

                _nominalDigitalLower = _selectedRange.NominalDigitalLower;
                _nominalPhysicalLower = _selectedRange.NominalPhysicalLower;
                _nominalPhysicalLowerText = AdqCommon.FormatPhysicalValue(_nominalPhysicalLower);

                // Because the actual fields start equal to the nominal ones, an Apply without
                // editing the actual field hands the module equal written and actual digital
                // values, as long as the nominal value was not changed before the output.
                ActualDigitalUpper = _nominalDigitalUpper;
                ActualDigitalLower = _nominalDigitalLower;
                _actualPhysicalUpperText = _nominalPhysicalUpperText;
                _actualPhysicalLowerText = _nominalPhysicalLowerText;
                }
            else
                {
                _nominalDigitalUpper = 0;
                _nominalPhysicalUpper = 0.0;
                _nominalPhysicalUpperText = "0";

                _nominalDigitalLower = 0;
                _nominalPhysicalLower = 0.0;
                _nominalPhysicalLowerText = "0";

                ActualDigitalUpper = 0;
                ActualDigitalLower = 0;
                _actualPhysicalUpperText = "0";
                _actualPhysicalLowerText = "0";
                }

            // Clearing these flags forces new outputs, and makes the next output reset the driver
            // to unadjusted.
            _isUpperValueWritten = false;
            _isUpperValueApplied = false;
            _isLowerValueWritten = false;
            _isLowerValueApplied = false;
            _writtenUpperValue = 0;
            _writtenLowerValue = 0;

            // Commands are refreshed before the property notifications, so CanExecute already sees
            // the cleared flags.
            RaiseUpdatedStatus();

            RaisePropertyChanged(() => NominalDigitalUpper);
            RaisePropertyChanged(() => NominalPhysicalUpperText);
            RaisePropertyChanged(() => NominalDigitalLower);
            RaisePropertyChanged(() => NominalPhysicalLowerText);

            RaisePropertyChanged(() => ActualPhysicalUpperText);
            RaisePropertyChanged(() => ActualDigitalUpper);
            RaisePropertyChanged(() => ActualPhysicalLowerText);
            RaisePropertyChanged(() => ActualDigitalLower);
            }

        /// <summary>
        /// Label texts carry the unit of the selected range. UpdateSettingsProperties sets them and
        /// raises their notifications.
        /// </summary>
        public string LabelContentUpperValue { get; private set; }

        public string LabelContentLowerValue { get; private set; }

        public string LabelContentActualUpperValue { get; private set; }

        public string LabelContentActualLowerValue { get; private set; }

        public bool IsEnabled
            {
            get
                {
                // This is true only while a range is selected.
                return _selectedRange != null;
                }
            }

        /// <summary>
        /// Minimum digital value
        /// </summary>
        public uint DigitalMinAdjustment
            {
            // Both limits return 0 without a range. UpdateAdjustmentSettings raises their
            // notifications on each range change.
            get
                {
                if (_selectedRange != null)
                    return _selectedRange.DigitalMinAdjustment;

                return 0;
                }
            }

        /// <summary>
        /// Maximum digital value
        /// </summary>
        public uint DigitalMaxAdjustment
            {
            get
                {
                if (_selectedRange != null)
                    return _selectedRange.DigitalMaxAdjustment;

                return 0;
                }
            }

        /// <summary>
        /// Input is ignored until a range exists. A valid number goes through GetExactDoubleValue
        /// with PhysicalMaxAdjustment, is reformatted with PhysicalNumberFormat, and is converted
        /// to digital. The digital value must differ from the lower point. On failure the raw input
        /// is kept, and the error is stored under this property.
        /// </summary>
        public string NominalPhysicalUpperText
            {
            get
                {
                return _nominalPhysicalUpperText;
                }
            set
                {
                if (_selectedRange == null)
                    return;

                // Unchanged text returns early. This also ends the nested call coming back from
                // NominalDigitalUpper once text and digital value agree.
                if (_nominalPhysicalUpperText != value)
                    {
                    var validationResult = InputValidation.ValidateDoubleValue(value, out double newValue);
                    if (string.IsNullOrEmpty(validationResult))
                        {
                        _nominalPhysicalUpper = _selectedRange.GetExactDoubleValue(newValue, _selectedRange.PhysicalMaxAdjustment);
                        _nominalPhysicalUpperText = string.Format(AdqCommon.PhysicalNumberFormat, _nominalPhysicalUpper);

                        var newUpperDigital = _selectedRange.PhysicalToDigital(_nominalPhysicalUpper);
                        validationResult = InputValidation.ValidateSameValueOtherPoint(newUpperDigital, _nominalDigitalLower, AdjustmentCommon.AdjustmentPointNameLower);
                        if (string.IsNullOrEmpty(validationResult))
                            {
                            // The same-value conflict may have been recorded on the lower field.
                            // Clearing it and re-raising that property makes WPF query the indexer
                            // again, so the error disappears there too.
                            _errorInfo.Remove(nameof(NominalPhysicalLowerText));
                            RaisePropertyChanged(() => NominalPhysicalLowerText);

                            _selectedRange.NominalPhysicalUpper = _nominalPhysicalUpper;
                            // NominalDigitalUpper converts back to physical and may set this text
                            // again. That nested call stops at the equality checks.
                            if (newUpperDigital != _nominalDigitalUpper)
                                NominalDigitalUpper = newUpperDigital;
                            }
                        }

                    // keep exact value only if validation was OK
                    UpdateErrorInfo(nameof(NominalPhysicalUpperText), validationResult);
                    // The formatted text is kept only for valid input; otherwise the user sees
                    // exactly what they typed.
                    if (!string.IsNullOrEmpty(validationResult))
                        _nominalPhysicalUpperText = value;

                    RaisePropertyChanged(() => NominalPhysicalUpperText);
                    RaiseUpdatedStatus();
                    }
                }
            }

        /// <summary>
        /// The field takes the new value even when it equals the lower point, but the range is
        /// updated only when the two differ.
        /// </summary>
        public uint NominalDigitalUpper
            {
            get
                {
                return _nominalDigitalUpper;
                }
            set
                {
                if (_selectedRange == null)
                    return;

                if (_nominalDigitalUpper != value)
                    {
                    _nominalDigitalUpper = value;

                    // Avoid out of range
                    var validationResult = InputValidation.ValidateSameValueOtherPoint(_nominalDigitalUpper, _nominalDigitalLower, AdjustmentCommon.AdjustmentPointNameLower);
                    if (string.IsNullOrEmpty(validationResult))
                        _selectedRange.NominalDigitalUpper = _nominalDigitalUpper;

                    RaisePropertyChanged(() => NominalDigitalUpper);

                    // Converting back and going through the text setter keeps text, number and
                    // error state in step. For example, a digital value equal to the lower point
                    // can come back through the text setter, which then records the same-value
                    // error.
                    var newPhysicalUpper = _selectedRange.DigitalToPhysical(_nominalDigitalUpper);
                    if (newPhysicalUpper != _nominalPhysicalUpper)
                        NominalPhysicalUpperText = string.Format(AdqCommon.PhysicalNumberFormat, newPhysicalUpper);
                    }
                }
            }

        /// <summary>
        /// Mirrors NominalPhysicalUpperText, except that GetExactDoubleValue is given
        /// PhysicalMinAdjustment and the check is against the upper point.
        /// </summary>
        public string NominalPhysicalLowerText
            {
            get
                {
                return _nominalPhysicalLowerText;
                }
            set
                {
                if (_selectedRange == null)
                    return;

                if (_nominalPhysicalLowerText != value)
                    {
                    var validationResult = InputValidation.ValidateDoubleValue(value, out double newValue);
                    if (string.IsNullOrEmpty(validationResult))
                        {
                        _nominalPhysicalLower = _selectedRange.GetExactDoubleValue(newValue, _selectedRange.PhysicalMinAdjustment);
                        _nominalPhysicalLowerText = string.Format(AdqCommon.PhysicalNumberFormat, _nominalPhysicalLower);

                        var newLowerDigital = _selectedRange.PhysicalToDigital(_nominalPhysicalLower);
                        // The lower digital value must differ from the upper one. On success the
                        // upper field's error is cleared, in the same way the upper setter clears
                        // this one.
                        validationResult = InputValidation.ValidateSameValueOtherPoint(newLowerDigital, _nominalDigitalUpper, AdjustmentCommon.AdjustmentPointNameUpper);
                        if (string.IsNullOrEmpty(validationResult))
                            {
                            _errorInfo.Remove(nameof(NominalPhysicalUpperText));
                            RaisePropertyChanged(() => NominalPhysicalUpperText);

                            _selectedRange.NominalPhysicalLower = _nominalPhysicalLower;
                            if (newLowerDigital != _nominalDigitalLower)
                                NominalDigitalLower = newLowerDigital;
                            }
                        }

                    // keep exact value only if validation was OK
                    UpdateErrorInfo(nameof(NominalPhysicalLowerText), validationResult);
                    if (!string.IsNullOrEmpty(validationResult))
                        _nominalPhysicalLowerText = value;

                    RaisePropertyChanged(() => NominalPhysicalLowerText);
                    RaiseUpdatedStatus();
                    }
                }
            }

        /// <summary>
        /// Mirrors NominalDigitalUpper for the lower point, checking against the upper digital
        /// value.
        /// </summary>
        public uint NominalDigitalLower
            {
            get
                {
                return _nominalDigitalLower;
                }
            set
                {
                if (_selectedRange == null)
                    return;

                if (_nominalDigitalLower != value)
                    {
                    _nominalDigitalLower = value;

                    // Avoid out of range
                    var validationResult = InputValidation.ValidateSameValueOtherPoint(_nominalDigitalLower, _nominalDigitalUpper, AdjustmentCommon.AdjustmentPointNameUpper);
                    if (string.IsNullOrEmpty(validationResult))
                        _selectedRange.NominalDigitalLower = _nominalDigitalLower;

                    RaisePropertyChanged(() => NominalDigitalLower);

                    var newPhysicalLower = _selectedRange.DigitalToPhysical(_nominalDigitalLower);
                    if (newPhysicalLower != _nominalPhysicalLower)
                        NominalPhysicalLowerText = string.Format(AdqCommon.PhysicalNumberFormat, newPhysicalLower);
                    }
                }
            }

        /// <summary>
        /// A number within the range limits updates ActualDigitalUpper. Any text, valid or not, is
        /// kept as typed and its error recorded, which disables the output and apply commands
        /// through _errorInfo. While the text is invalid, ActualDigitalUpper keeps its last valid
        /// value.
        /// </summary>
        public string ActualPhysicalUpperText
            {
            get
                {
                return _actualPhysicalUpperText;
                }
            set
                {
                if (_actualPhysicalUpperText != value)
                    {
                    var validationResult = InputValidation.ValidateDoubleValue(value, out double newValue);
                    if (string.IsNullOrEmpty(validationResult))
                        {
                        // Unlike the nominal setters, the actual value is checked against the
                        // range limits and is not reformatted.
                        validationResult = _selectedRange.ValidateWithinRangeLimits(newValue);
                        if (string.IsNullOrEmpty(validationResult))
                            {
                            var newUpperDigital = _selectedRange.PhysicalToDigital(newValue);
                            if (newUpperDigital != ActualDigitalUpper)
                                {
                                ActualDigitalUpper = newUpperDigital;
                                RaisePropertyChanged(() => ActualDigitalUpper);
                                }
                            }
                        }

                    UpdateErrorInfo(nameof(ActualPhysicalUpperText), validationResult);
                    _actualPhysicalUpperText = value;

                    RaisePropertyChanged(() => ActualPhysicalUpperText);
                    RaiseUpdatedStatus();
                    }
                }
            }

        /// <summary>
        /// Set only by the actual text setter and by UpdateAdjustmentSettings.
        /// ApplyUpperValueExecute sends this value to the module.
        /// </summary>
        public uint ActualDigitalUpper { get; private set; }

        public string ActualPhysicalLowerText
            {
            get
                {
                return _actualPhysicalLowerText;
                }
            set
                {
                if (_actualPhysicalLowerText != value)
                    {
                    var validationResult = InputValidation.ValidateDoubleValue(value, out double newValue);
                    if (string.IsNullOrEmpty(validationResult))
                        {
                        validationResult = _selectedRange.ValidateWithinRangeLimits(newValue);
                        if (string.IsNullOrEmpty(validationResult))
                            {
                            var newLowerDigital = _selectedRange.PhysicalToDigital(newValue);
                            if (newLowerDigital != ActualDigitalLower)
                                {
                                ActualDigitalLower = newLowerDigital;
                                RaisePropertyChanged(() => ActualDigitalLower);
                                }
                            }
                        }

                    UpdateErrorInfo(nameof(ActualPhysicalLowerText), validationResult);
                    _actualPhysicalLowerText = value;

                    RaisePropertyChanged(() => ActualPhysicalLowerText);
                    RaiseUpdatedStatus();
                    }
                }
            }

        /// <summary>
        /// The lower counterpart of ActualDigitalUpper, set from ActualPhysicalLowerText.
        /// </summary>
        public uint ActualDigitalLower { get; private set; }

        /// <summary>
        /// An empty or null message removes the entry. AddOrUpdate replaces any earlier message, so
        /// each property has at most one error at a time.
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
        /// Commands that read the flags or _errorInfo are refreshed together, after any input or
        /// range change.
        /// </summary>
        private void RaiseUpdatedStatus()
            {
            RaisePropertyChanged(() => IsEnabled);

            OutputUpperValueCommand.RaiseCanExecuteChanged();
            ApplyUpperValueCommand.RaiseCanExecuteChanged();
            OutputLowerValueCommand.RaiseCanExecuteChanged();
            ApplyLowerValueCommand.RaiseCanExecuteChanged();
            ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
            }

        /// <summary>
        /// Updates the upper/lower value properties with the physical unit
        /// </summary>
        private void UpdateSettingsProperties()
            {
            if (_selectedRange != null)
                {
                // Example: with a unit symbol of V, the upper label is the upper point name
                // followed by " [V]".
                LabelContentUpperValue = $"{AdjustmentCommon.AdjustmentPointNameUpper} [{_selectedRange.UnitSymbol}]";
                LabelContentLowerValue = $"{AdjustmentCommon.AdjustmentPointNameLower} [{_selectedRange.UnitSymbol}]";
                LabelContentActualUpperValue = $"{AdjustmentCommon.AdjustmentPointNameActualUpper} [{_selectedRange.UnitSymbol}]";
                LabelContentActualLowerValue = $"{AdjustmentCommon.AdjustmentPointNameActualLower} [{_selectedRange.UnitSymbol}]";
                }
            else
                InitSettingsProperties();

            RaisePropertyChanged(() => LabelContentUpperValue);
            RaisePropertyChanged(() => LabelContentLowerValue);
            RaisePropertyChanged(() => LabelContentActualUpperValue);
            RaisePropertyChanged(() => LabelContentActualLowerValue);
            }

        /// <summary>
        /// Initializes the upper/lower value properties 
        /// </summary>
        private void InitSettingsProperties()
            {
            // Plain point names without a unit, used before any range is chosen and when the range
            // is cleared.
            LabelContentUpperValue = AdjustmentCommon.AdjustmentPointNameUpper;
            LabelContentLowerValue = AdjustmentCommon.AdjustmentPointNameLower;
            LabelContentActualUpperValue = AdjustmentCommon.AdjustmentPointNameActualUpper;
            LabelContentActualLowerValue = AdjustmentCommon.AdjustmentPointNameActualLower;
            }

        private void InitAoModulePropertiesItems()
            {
            // The board rows get their values once, here. X4 pads to four hex digits, so a vendor
            // id of 171 shows as 0x00AB, and the serial number is padded to eight digits.
            ModuleProperties.Add(new NameValueItem(IdConstants.IdBoardName, AdjustmentCommon.TxtBoardName, _board.BoardName));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdBoardIndex, AdjustmentCommon.TxtBoardIndex, _board.BoardIndex.ToString()));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdVendorId, AdjustmentCommon.TxtVendorId, $"0x{_board.VendorID:X4}"));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDeviceId, AdjustmentCommon.TxtDeviceId, $"0x{_board.DeviceID:X4}"));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdSerialNr, AdjustmentCommon.TxtSerialNumber, $"0x{_board.SerialNr:X8}"));

            // The module and range rows start empty and are later filled by id through
            // UpdateListViewItem.
            ModuleProperties.Add(new NameValueItem(IdConstants.IdModuleIndex, AdjustmentCommon.TxtModuleIndex));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdDescription, AdjustmentCommon.TxtDescription));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentOnBoot, AdjustmentCommon.TxtAdjustmentOnBoot));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentOnAdjustmentStart, AdjustmentCommon.TxtAdjustmentOnInitialStart));
            ModuleProperties.Add(new NameValueItem(IdConstants.IdAdjustmentCurrent, AdjustmentCommon.TxtSelectedAdjustment));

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
        /// Updates the ModuleProperties items according to the selected AO module
        /// </summary>
        private void UpdateModulePropertiesItems()
            {
            // Without a module, only the ids in IdsAoModule are blanked, and the board rows keep
            // their values.
            if (_activeModule != null)
                {
                UpdateListViewItem(IdConstants.IdModuleIndex, _activeModule.ModuleIndex.ToString());
                UpdateListViewItem(IdConstants.IdDescription, _activeModule.Description);
                UpdateListViewItem(IdConstants.IdAdjustmentOnBoot, _activeModule.AdjustmentOnBoot.Value);
                UpdateListViewItem(IdConstants.IdAdjustmentOnAdjustmentStart, _activeModule.AdjustmentIdOnAdjustmentStart.Value);
                UpdateListViewItem(IdConstants.IdAdjustmentCurrent, _activeModule.SelectedAdjustment.Value);
                }
            else
                ClearModulePropertiesItems(IdConstants.IdsAoModule);
            }

        /// <summary>
        /// Updates the ModuleProperties items according to the selected Range
        /// </summary>
        private void UpdateModuleRangePropertiesItems()
            {
            if (_selectedRange != null)
                {
                // "0.##" shows at most two decimals and drops trailing zeros: 0.5 gives ±0.5% FS
                // and 2 gives ±2% FS.
                UpdateListViewItem(IdConstants.IdDefaultAdjustmentTolerance, $"±{_selectedRange.DefaultAdjustmentTolerancePercent:0.##}% FS");
                UpdateListViewItem(IdConstants.IdAdjustmentToleranceDigital, $"±{_selectedRange.DefaultAdjustmentToleranceDigital}");

                UpdateListViewItem(IdConstants.IdPhysicalRange, _selectedRange.PhysicalRangeText);
                UpdateListViewItem(IdConstants.IdDigitalRange, _selectedRange.DigitalRangeText);
                UpdateListViewItem(IdConstants.IdRangeResolutionDigital, $"{_selectedRange.ResolutionBits} Bit");
                UpdateListViewItem(IdConstants.IdRangeAdjLimitsPhysical, _selectedRange.AdjustmentRangeLimitPhysicalText);
                UpdateListViewItem(IdConstants.IdRangeAdjLimitsDigital, _selectedRange.AdjustmentRangeLimitDigitalText);
                // Resolution is formatted with the unit symbol looked up from PhysicalUnit, rather
                // than from UnitSymbol.
                UpdateListViewItem(IdConstants.IdRangeResolutionPhysical, AdqCommon.FormatDoubleValue(_selectedRange.PhysicalResolution, AdqCommon.GetUnitSymbol(_selectedRange.PhysicalUnit)));
                }
            else
                ClearModulePropertiesItems(IdConstants.IdsRange);
            }

        private void ClearModulePropertiesItems(int[] ids)
            {
            // Clearing writes an empty string to each listed id.
            foreach (var id in ids)
                {
                UpdateListViewItem(id, "");
                }
            }

        private void UpdateListViewItem(int id, string value)
            {
            // FirstOrDefault lets an unknown id pass silently, unlike the grid helpers, which use
            // First and throw.
            var item = ModuleProperties.FirstOrDefault(i => i.ItemId == id);
            if (item != null)
                item.Value = value;
            }

        /// <summary>
        /// These two run from OnAoModulePropertyChanged and read _activeModule at that moment.
        /// </summary>
        private void UpdateSelectedAdjustmentID()
            {
            UpdateListViewItem(IdConstants.IdAdjustmentCurrent, _activeModule.SelectedAdjustment.Value);
            }

        private void UpdateAdjustmentIdOnBoot()
            {
            UpdateListViewItem(IdConstants.IdAdjustmentOnBoot, _activeModule.AdjustmentOnBoot.Value);
            }

        private void InitMeasuredItemRows()
            {
            // Acquisition group, 15 rows: status; for each point, nominal and actual physical plus
            // deviation in digital, physical and percent; then nominal and actual digital for both
            // points.
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqAcquisitionStatus, AdjustmentCommon.TxtValueStatus));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqActualUpperPhysical, AdjustmentCommon.TxtActualUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationUpperDigital, AdjustmentCommon.TxtAcqDeviationUpperDigital));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationUpperPhysical, AdjustmentCommon.TxtAcqDeviationUpperPhysical));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationUpperPercent, AdjustmentCommon.TxtAcqDeviationUpperPercent));

            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqNominalLowerPhysical, AdjustmentCommon.TxtNominalLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqActualLowerPhysical, AdjustmentCommon.TxtActualLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationLowerDigital, AdjustmentCommon.TxtAcqDeviationLowerDigital));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationLowerPhysical, AdjustmentCommon.TxtAcqDeviationLowerPhysical));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqDeviationLowerPercent, AdjustmentCommon.TxtAcqDeviationLowerPercent));

            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqNominalUpperDigital, AdjustmentCommon.TxtNominalUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqActualUpperDigital, AdjustmentCommon.TxtActualUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqNominalLowerDigital, AdjustmentCommon.TxtNominalLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupAdjustment, IdConstants.IdAcqActualLowerDigital, AdjustmentCommon.TxtActualLower));

            // Driver group, 9 rows: status, then nominal and actual for both points, physical
            // first, then digital. It has no deviation rows.
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvValueStatus, AdjustmentCommon.TxtValueStatus));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvActualUpperPhysical, AdjustmentCommon.TxtActualUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvNominalLowerPhysical, AdjustmentCommon.TxtNominalLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvActualLowerPhysical, AdjustmentCommon.TxtActualLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvNominalUpperDigital, AdjustmentCommon.TxtNominalUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvActualUpperDigital, AdjustmentCommon.TxtActualUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvNominalLowerDigital, AdjustmentCommon.TxtNominalLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupDriver, IdConstants.IdDrvActualLowerDigital, AdjustmentCommon.TxtActualLower));

            // EEPROM group, 5 rows: status and the four digital values only. Digital rows share
            // the plain point names and never get a unit.
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupEeprom, IdConstants.IdEepValueStatus, AdjustmentCommon.TxtValueStatus));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupEeprom, IdConstants.IdEepNominalUpperDigital, AdjustmentCommon.TxtNominalUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupEeprom, IdConstants.IdEepActualUpperDigital, AdjustmentCommon.TxtActualUpper));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupEeprom, IdConstants.IdEepNominalLowerDigital, AdjustmentCommon.TxtNominalLower));
            MeasuredItemRows.Add(new SingleMeasuredItemViewModel(IdConstants.IdGroupEeprom, IdConstants.IdEepActualLowerDigital, AdjustmentCommon.TxtActualLower));
            }

        /// <summary>
        /// Adds the unit to phyiscal related rows
        /// </summary>
        private void UpdateMeasuredItemNames()
            {
            // Without a range, the names keep whatever unit they had before.
            if (_selectedRange == null)
                return;

            // Example: a unit symbol of mA appends " [mA]" to every physical row name in the
            // acquisition and driver groups.
            var physicalUnit = " [" + _selectedRange.UnitSymbol + "]";
            UpdateMeasuredItemName(IdConstants.IdAcqNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdAcqActualUpperPhysical, AdjustmentCommon.TxtActualUpper + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdAcqDeviationUpperPhysical, AdjustmentCommon.TxtAcqDeviationUpperPhysical + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdAcqNominalLowerPhysical, AdjustmentCommon.TxtNominalLower + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdAcqActualLowerPhysical, AdjustmentCommon.TxtActualLower + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdAcqDeviationLowerPhysical, AdjustmentCommon.TxtAcqDeviationLowerPhysical + physicalUnit);

            UpdateMeasuredItemName(IdConstants.IdDrvNominalUpperPhysical, AdjustmentCommon.TxtNominalUpper + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdDrvActualUpperPhysical, AdjustmentCommon.TxtActualUpper + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdDrvNominalLowerPhysical, AdjustmentCommon.TxtNominalLower + physicalUnit);
            UpdateMeasuredItemName(IdConstants.IdDrvActualLowerPhysical, AdjustmentCommon.TxtActualLower + physicalUnit);
            }

        private void UpdateMeasuredItemName(int rowId, string itemName)
            {
            // First throws if rowId is not among the rows built in InitMeasuredItemRows.
            var item = MeasuredItemRows.First(me => me.ItemId == rowId);
            item.ItemName = itemName;
            }

        /// <summary>
        /// Writes one group of grid rows, chosen by valType: Acquisition, Driver or EEPROM.
        /// Nominal2/Actual2 fill the upper rows and Nominal1/Actual1 the lower rows. Actual cells
        /// get a status from GetValueStatus, while nominal cells always show Normal.
        /// </summary>
        private void UpdateMeasuredItemValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType valType)
            {
            var valueStatus2 = ValueStatus.Normal;
            var valueStatus1 = ValueStatus.Normal;

            var adjustmentStatusText = AdjustmentCommon.GetAdjustmentStatusText(adjustmentIoData.DigitalAdjValues.AdjValueStatus, valType);

            if (valType == AdjustmentValueType.Acquisition)
                {
                UpdateMeasuredItemValue(IdConstants.IdAcqAcquisitionStatus, adjustmentStatusText);

                var nominalPhysicalUpperValue = string.Empty;
                var actualPhysicalUpperValue = string.Empty;
                var deviationDigitalUpper = string.Empty;
                var deviationPhysicalUpper = string.Empty;
                var deviationPercentUpper = string.Empty;

                var nominalPhysicalLowerValue = string.Empty;
                var actualPhysicalLowerValue = string.Empty;
                var deviationDigitalLower = string.Empty;
                var deviationPhysicalLower = string.Empty;
                var deviationPercentLower = string.Empty;

                // For unadjusted data, the physical and deviation cells stay empty and both
                // statuses stay Normal. The digital cells below still show the raw numbers.
                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                    {
                    valueStatus2 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);

                    var nominalPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal2);
                    var actualPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual2);

                    nominalPhysicalUpperValue = AdqCommon.FormatPhysicalValue(nominalPhysical);
                    actualPhysicalUpperValue = AdqCommon.FormatPhysicalValue(actualPhysical);

                    // The uint subtraction wraps, and in an unchecked context the int cast
                    // restores the sign. Example: Actual2 32760 and Nominal2 32767 give
                    // 4294967289, which becomes -7.
                    int deviationDigital = (int)(adjustmentIoData.DigitalAdjValues.Actual2 - adjustmentIoData.DigitalAdjValues.Nominal2);
                    deviationDigitalUpper = String.Format(AdqCommon.DigitalNumberFormat, deviationDigital);
                    deviationPhysicalUpper = AdqCommon.FormatPhysicalValue(actualPhysical - nominalPhysical);
                    // The percentage is taken relative to the range's DigitalRange.
                    deviationPercentUpper = AdqCommon.FormatDeviationPercent(deviationDigital, _selectedRange.DigitalRange);

                    valueStatus1 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);

                    // The same locals are reused here for the lower point (index 1). Only the row
                    // ids below decide where the values are shown.
                    nominalPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal1);
                    actualPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual1);

                    nominalPhysicalLowerValue = AdqCommon.FormatPhysicalValue(nominalPhysical);
                    actualPhysicalLowerValue = AdqCommon.FormatPhysicalValue(actualPhysical);

                    deviationDigital = (int)(adjustmentIoData.DigitalAdjValues.Actual1 - adjustmentIoData.DigitalAdjValues.Nominal1);
                    deviationDigitalLower = String.Format(AdqCommon.DigitalNumberFormat, deviationDigital);
                    deviationPhysicalLower = AdqCommon.FormatPhysicalValue(actualPhysical - nominalPhysical);
                    deviationPercentLower = AdqCommon.FormatDeviationPercent(deviationDigital, _selectedRange.DigitalRange);
                    }

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperPhysical, nominalPhysicalUpperValue);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperPhysical, actualPhysicalUpperValue, valueStatus2);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperDigital, deviationDigitalUpper, valueStatus2);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPhysical, deviationPhysicalUpper, valueStatus2);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPercent, deviationPercentUpper, valueStatus2);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerPhysical, nominalPhysicalLowerValue);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerPhysical, actualPhysicalLowerValue, valueStatus1);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerDigital, deviationDigitalLower, valueStatus1);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPhysical, deviationPhysicalLower, valueStatus1);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPercent, deviationPercentLower, valueStatus1);

                // The digital rows are written even for unadjusted data.
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperDigital, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperDigital, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), valueStatus2);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerDigital, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerDigital, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), valueStatus1);
                }
            else if (valType == AdjustmentValueType.Driver)
                {
                UpdateMeasuredItemValue(IdConstants.IdDrvValueStatus, adjustmentStatusText);

                var nominalPhysicalUpperValue = string.Empty;
                var actualPhysicalUpperValue = string.Empty;

                var nominalPhysicalLowerValue = string.Empty;
                var actualPhysicalLowerValue = string.Empty;

                // The driver group shows converted physical values but no deviations.
                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                    {
                    valueStatus2 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);

                    var nominalPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal2);
                    var actualPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual2);

                    nominalPhysicalUpperValue = AdqCommon.FormatPhysicalValue(nominalPhysical);
                    actualPhysicalUpperValue = AdqCommon.FormatPhysicalValue(actualPhysical);

                    valueStatus1 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);

                    nominalPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Nominal1);
                    actualPhysical = _selectedRange.DigitalToPhysical(adjustmentIoData.DigitalAdjValues.Actual1);

                    nominalPhysicalLowerValue = AdqCommon.FormatPhysicalValue(nominalPhysical);
                    actualPhysicalLowerValue = AdqCommon.FormatPhysicalValue(actualPhysical);
                    }

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalUpperPhysical, nominalPhysicalUpperValue);
                UpdateMeasuredItemValue(IdConstants.IdDrvActualUpperPhysical, actualPhysicalUpperValue, valueStatus2);

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalLowerPhysical, nominalPhysicalLowerValue);
                UpdateMeasuredItemValue(IdConstants.IdDrvActualLowerPhysical, actualPhysicalLowerValue, valueStatus1);

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalUpperDigital, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdDrvActualUpperDigital, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), valueStatus2);

                UpdateMeasuredItemValue(IdConstants.IdDrvNominalLowerDigital, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdDrvActualLowerDigital, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), valueStatus1);
                }
            else if (valType == AdjustmentValueType.Eeprom)
                {
                UpdateMeasuredItemValue(IdConstants.IdEepValueStatus, adjustmentStatusText);

                // EEPROM values are never converted to physical; only the statuses need the range.
                if (adjustmentIoData.DigitalAdjValues.AdjValueStatus != AdjustmentValuesStatus.Unadjusted)
                    {
                    valueStatus2 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal2, adjustmentIoData.DigitalAdjValues.Actual2);
                    valueStatus1 = _selectedRange.GetValueStatus(adjustmentIoData.DigitalAdjValues.Nominal1, adjustmentIoData.DigitalAdjValues.Actual1);
                    }

                UpdateMeasuredItemValue(IdConstants.IdEepNominalUpperDigital, adjustmentIoData.DigitalAdjValues.Nominal2.ToString());
                UpdateMeasuredItemValue(IdConstants.IdEepActualUpperDigital, adjustmentIoData.DigitalAdjValues.Actual2.ToString(), valueStatus2);

                UpdateMeasuredItemValue(IdConstants.IdEepNominalLowerDigital, adjustmentIoData.DigitalAdjValues.Nominal1.ToString());
                UpdateMeasuredItemValue(IdConstants.IdEepActualLowerDigital, adjustmentIoData.DigitalAdjValues.Actual1.ToString(), valueStatus1);
                }

            // Every value type ends with a refresh of ApplyAcquisitionValuesToDriverCommand.
            InvokeUpdateCommandIfNesessary();
            }

        /// <summary>
        /// Updates a single point from already computed values. Deviations come precomputed in the
        /// DTO, and the percentage is formatted with PercentFormat rather than
        /// FormatDeviationPercent.
        /// </summary>
        private void UpdateMeasuredItemValues(AcquiredValuesDTO acquiredValues)
            {
            var adjustmentStatusText = AdjustmentCommon.GetAdjustmentStatusText(acquiredValues.Status, AdjustmentValueType.Acquisition);

            UpdateMeasuredItemValue(IdConstants.IdAcqAcquisitionStatus, adjustmentStatusText);

            var nominalPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.NominalPhysical);
            var valueStatus = _selectedRange.GetValueStatus(acquiredValues.NominalDigital, acquiredValues.ActualDigital);
            var actualPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.ActualPhysical);
            var deviationDigitalText = String.Format(AdqCommon.DigitalNumberFormat, acquiredValues.DeviationDigital);
            var deviationPhysicalText = AdqCommon.FormatPhysicalValue(acquiredValues.DeviationPhysical);
            var deviationPercentText = String.Format(AdqCommon.PercentFormat, acquiredValues.DeviationPercent);

            // A part that is neither Upper nor Lower updates only the status row.
            if (acquiredValues.AdjustmentPart == AdjustmentPart.Upper)
                {
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperPhysical, nominalPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperPhysical, actualPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperDigital, deviationDigitalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPhysical, deviationPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationUpperPercent, deviationPercentText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalUpperDigital, acquiredValues.NominalDigital.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualUpperDigital, acquiredValues.ActualDigital.ToString(), valueStatus);
                }
            else if (acquiredValues.AdjustmentPart == AdjustmentPart.Lower)
                {
                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerPhysical, nominalPhysicalText);
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerPhysical, actualPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerDigital, deviationDigitalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPhysical, deviationPhysicalText, valueStatus);
                UpdateMeasuredItemValue(IdConstants.IdAcqDeviationLowerPercent, deviationPercentText, valueStatus);

                UpdateMeasuredItemValue(IdConstants.IdAcqNominalLowerDigital, acquiredValues.NominalDigital.ToString());
                UpdateMeasuredItemValue(IdConstants.IdAcqActualLowerDigital, acquiredValues.ActualDigital.ToString(), valueStatus);
                }

            InvokeUpdateCommandIfNesessary();
            }

        private void InvokeUpdateCommandIfNesessary()
            {
            // Grid values are set on whatever thread called in; only this command refresh is moved
            // to the UI thread. WPF controls bound to the command react to CanExecuteChanged
            // there.
            if (Thread.CurrentThread == Application.Current.Dispatcher.Thread)
                {
                ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
                return;
                }

            // BeginInvoke queues the refresh and returns at once without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                                    {
                                        ApplyAcquisitionValuesToDriverCommand.RaiseCanExecuteChanged();
                                    }));
            }

        private void UpdateMeasuredItemValue(int itemId, string itemValue)
            {
            UpdateMeasuredItemValue(itemId, itemValue, ValueStatus.Normal);
            }

        /// <summary>
        /// Shared by all grid writes; First throws on an unknown itemId.
        /// </summary>
        private void UpdateMeasuredItemValue(int itemId, string itemValue, ValueStatus valueStatus)
            {
            var item = MeasuredItemRows.First(mer => mer.ItemId == itemId);
            item.UpdateValue(itemValue, valueStatus);
            }

        /// <summary>
        /// A null range clears every grid value. Otherwise the module is asked to reload
        /// acquisition, driver and EEPROM values for this module and range; this method writes no
        /// rows itself.
        /// </summary>
        private void InitMeasuredItemValuesForRange()
            {
            if (_selectedRange == null)
                {
                ClearMeasuredItemValues();
                return;
                }

            var valuesToReadFromModule = new AdjustmentValueType[]
                {
                AdjustmentValueType.Acquisition,
                AdjustmentValueType.Driver,
                AdjustmentValueType.Eeprom
                };

            // The module index is passed along with the range index.
            _activeModule.ReloadAoAdjustmentValues(valuesToReadFromModule, _activeModule.ModuleIndex, _selectedRange.RangeIndex);
            }

        private void ClearMeasuredItemValues()
            {
            foreach (var row in MeasuredItemRows)
                {
                row.ClearValue();
                }
            }

        /// <summary>
        /// Reads a module's adjustment on a pool thread: activate the selected user adjustment,
        /// reload from EEPROM, then read all initial values. The first failing step ends the chain
        /// with false.
        /// </summary>
        private async void ReadInitialAdjustmentValuesFromEepromAsync(uint selectedRangeIndex)
            {
            // _activeModule is captured before the await, so the code after the read works on the
            // module that was read, even if the selection changed meanwhile.
            var aoModule = _activeModule;

            var taskSuccessfully = await Task.Run(() =>
                {
                    var selectUserAdjSuccessful = aoModule.ActivateSelectedUserAdjustment();
                    if (!selectUserAdjSuccessful)
                        return false;

                    var successReload = ReloadAdjustmentFromEeprom();   // Select the driver values
                    if (!successReload)
                        return false;

                    // Read all values
                    var successReadValues = ReadInitialModuleAdjustmentValues(selectedRangeIndex);
                    if (!successReadValues)
                        return false;

                    return true;
                });

            // Set even when a step failed, so a later activation of this module does not start the
            // read again.
            aoModule.AdjustmentValuesInitialized = true;

            // Select the only available range.
            if (taskSuccessfully && (selectedRangeIndex == AdqCommon.InvalidIndex) && (aoModule.NumberOfRanges == 1))
                {
                // A range is selected automatically only when an initial read with InvalidIndex
                // succeeded for a module with a single range. Calls with a real index leave the
                // selection alone.
                SelectedRange = aoModule.ModuleRanges[0];
                }
            }

        #region IDataErrorInfo implementation

        /// <summary>
        /// A fixed text that ignores _errorInfo. Per-field validation in WPF goes through the
        /// indexer below.
        /// </summary>
        public string Error
            {
            get
                {
                return nameof(AnalogOutputAdjustmentViewModel) + ".Error";
                }
            }

        /// <summary>
        /// Returns null for properties without an entry, which WPF treats as valid. The keys are
        /// the nameof strings passed to UpdateErrorInfo and removed in the nominal setters.
        /// </summary>
        public string this[string propertyName]
            {
            get
                {
                if (!_errorInfo.ContainsKey(propertyName))
                    return null;

                return _errorInfo[propertyName];
                }
            }

        #endregion // IDataErrorInfo implementation

        /// <summary>
        /// Property names are compared as literal strings, so renaming those AoModule properties
        /// stops these updates without a compile error. InfoText goes to the info log and ErrorText
        /// to ShowErrorInfo; other changes are ignored.
        /// </summary>
        private void OnAoModulePropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            if (e.PropertyName == "SelectedAdjustment")
                {
                UpdateSelectedAdjustmentID();
                }
            else if (e.PropertyName == "AdjustmentOnBoot")
                {
                UpdateAdjustmentIdOnBoot();
                }
            else if (e.PropertyName == "InfoText")
                {
                AppendFormattedInfoText(_activeModule.InfoText);
                }
            else if (e.PropertyName == "ErrorText")
                {
                ShowErrorInfo(_activeModule.ErrorText);
                }
            }
        }
    }
