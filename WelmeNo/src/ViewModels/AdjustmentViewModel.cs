/*
 * Base of the analog input and output adjustment view models: it wraps AdjustmentIO calls and
 * turns the AdjustmentIO's ErrorText and InfoText changes into log lines and error dialogs. The
 * constructor subscribes to PropertyChanged, and RemovePropertyChangedEventHandler has to be
 * called when a window is done so the AdjustmentIO no longer holds and notifies it. The boot
 * adjustment setter remembers the value the window started with, and
 * GetModuleAdjustmentChangedText reports the difference. File import and export use
 * FileDialogProvider, which must be set before they are called.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Common part of the analog input and output adjustment windows: the info log, error
    /// display, boot adjustment choice, adjustment files and the AdjustmentIO calls.
    /// </summary>
    public class AdjustmentViewModel : ViewModelBase
    {
        /// <summary>
        /// Default extension handed to both file dialogs.
        /// </summary>
        private const string AdjustmentFileExtension = ".xml";
        /// <summary>
        /// Filter in the dialog format of description and pattern pairs separated by '|'.
        /// </summary>
        private const string AdjustmentFileFilter = "XML files (.xml)|*.xml|All files (*.*)|*.*";

        protected readonly AdjustmentIO _adjustmentIo;
        /// <summary>
        /// Validation errors by property name; an empty dictionary means all inputs are valid.
        /// </summary>
        protected readonly Dictionary<string, string> _errorInfo = new Dictionary<string, string>();
        /// <summary>
        /// Protected so derived classes can assign it directly, which skips the driver call and the
        /// start tracking of the setter; before any assignment its Key is 0 and its Value null.
        /// </summary>
        protected KeyValuePair<uint, string> _selectedBootAdjustment;

        /// <summary>
        /// The boot adjustment before the user changed it in this window, or null while unchanged.
        /// </summary>
        private KeyValuePair<uint, string>? _bootAdjustmentOnStart;
        private string _infoText = string.Empty;

        public AdjustmentViewModel(AdjustmentIO adjustmentIo)
        {
            _adjustmentIo = adjustmentIo;
            _adjustmentIo.PropertyChanged += OnAdjustmentIoPropertyChanged;
        }

        public string AppHelpFile { get; set; }

        public IFileDialogService FileDialogProvider { get; set; }

        public IDialogService DialogProvider { get; set; }

        /// <summary>
        /// The adjustment sets the module can boot with: factory and the supported user sets.
        /// </summary>
        public ObservableCollection<KeyValuePair<uint, string>> BootAdjustmentIds { get; } = new ObservableCollection<KeyValuePair<uint, string>>();

        /// <summary>
        /// Choosing a boot adjustment hands it to the driver at once; saving to the EEPROM keeps it.
        /// </summary>
        public KeyValuePair<uint, string> SelectedBootAdjustment
        {
            get { return _selectedBootAdjustment; }
            set
            {
                // Only the keys are compared, so a pair with the same key but another text changes
                // nothing.
                if (_selectedBootAdjustment.Key == value.Key)
                {
                    return;
                }

                // Only the first change stores the old value: starting at A and choosing B then C
                // keeps A, and choosing A again makes the texts report no change.
                _bootAdjustmentOnStart = _bootAdjustmentOnStart ?? _selectedBootAdjustment;
                _selectedBootAdjustment = value;
                // The driver gets the new boot adjustment before bindings are notified.
                SetDefaultAdjustmentIdOnBoot(value);
                RaisePropertyChanged(() => SelectedBootAdjustment);
            }
        }

        public string InfoText
        {
            get { return _infoText; }
            set { Set(() => InfoText, ref _infoText, value); }
        }

        protected void AppendFormattedInfoText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Every entry is formatted by AdqCommon.FormatLogText before it joins the log.
            string line = AdqCommon.FormatLogText(text);
            // The first entry has no leading line break; later ones follow a new line, so the log
            // keeps growing for the life of the view model.
            InfoText = string.IsNullOrEmpty(InfoText) ? line : InfoText + Environment.NewLine + line;
        }

        protected void ShowErrorInfo(string errorText)
        {
            if (string.IsNullOrEmpty(errorText))
            {
                return;
            }
            AppendFormattedInfoText(errorText);
            // The error always reaches the log; the dialog appears only when a DialogProvider is
            // set.
            DialogProvider?.ShowErrorMessage(errorText);
        }

        protected void StartProcess(string fileName)
        {
            try
            {
                // Any exception from starting the file is reported with the file name and not
                // thrown on.
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                ShowErrorInfo($"{ex.Message}{Environment.NewLine}{fileName}");
            }
        }

        protected void InitBootAdjustmentIds(List<KeyValuePair<uint, string>> userAdjustments)
        {
            // Clearing first keeps repeated calls from adding duplicates; the factory entry always
            // comes first, then the user sets in the given order.
            BootAdjustmentIds.Clear();
            BootAdjustmentIds.Add(AdqCommon.FactoryAdjustment);
            foreach (KeyValuePair<uint, string> userAdjustment in userAdjustments)
            {
                BootAdjustmentIds.Add(userAdjustment);
            }
        }

        /// <summary>
        /// Reads the module's boot adjustment from the driver; it counts as unchanged from here.
        /// </summary>
        protected void InitDefaultAdjustmentIdOnBoot()
        {
            // Cleared before the read, so any boot adjustment read from here counts as the
            // starting value.
            _bootAdjustmentOnStart = null;
            _adjustmentIo.InitDefaultBootAdjustmentID();
        }

        protected void SetDefaultAdjustmentIdOnBoot(KeyValuePair<uint, string> adjustment)
        {
            _adjustmentIo.SetDefaultBootAdjustmentID(adjustment.Key);
        }

        /// <summary>
        /// Names the boot adjustment when it differs from the one the window started with;
        /// otherwise returns an empty string.
        /// </summary>
        protected string GetModuleAdjustmentChangedText(KeyValuePair<uint, string> adjustmentOnBoot)
        {
            // No text when the user never changed the boot adjustment or changed it back to the
            // starting key.
            if (_bootAdjustmentOnStart == null || _bootAdjustmentOnStart.Value.Key == adjustmentOnBoot.Key)
            {
                return string.Empty;
            }
            // For example "- <TxtAdjustmentOnBoot>: Old -> New", indented one level.
            return new string(' ', AdqCommon.IndentChars) +
                   $"- {AdjustmentCommon.TxtAdjustmentOnBoot}: {_bootAdjustmentOnStart.Value.Value} -> {adjustmentOnBoot.Value}" + Environment.NewLine;
        }

        protected void RemovePropertyChangedEventHandler()
        {
            _adjustmentIo.PropertyChanged -= OnAdjustmentIoPropertyChanged;
        }

        private void OnAdjustmentIoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the AdjustmentIO are ignored.
            if (e.PropertyName == nameof(AdjustmentIO.ErrorText))
            {
                ShowErrorInfo(_adjustmentIo.ErrorText);
            }
            else if (e.PropertyName == nameof(AdjustmentIO.InfoText))
            {
                AppendFormattedInfoText(_adjustmentIo.InfoText);
            }
        }

        /// <summary>
        /// Reads an adjustment file chosen by the user into the acquisition values of the range.
        /// </summary>
        protected void ImportEepromAdjustmentFromXml(AnalogModule analogModule, uint rangeIndex)
        {
            string fileName = FileDialogProvider.ShowOpenFileDialog(null, AdjustmentFileExtension, AdjustmentFileFilter);
            // A cancelled dialog returns no name and leaves everything as it was.
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            List<AdjustmentIoData> adjustmentData = new List<AdjustmentIoData>();
            XMLAdjustmentImporter importer = new XMLAdjustmentImporter(analogModule, adjustmentData, rangeIndex);
            // The importer fills adjustmentData; on failure nothing is handed to the AdjustmentIO.
            if (!importer.ReadFromFile(fileName))
            {
                ShowErrorInfo(importer.ErrorText);
                return;
            }
            // Imported values go to the acquisition values of the given range, not to the driver
            // or EEPROM.
            _adjustmentIo.SetImportedAdjustmentValuesToAcquisition(adjustmentData, rangeIndex);
            AppendFormattedInfoText($"Adjustment file read: {fileName}");
        }

        /// <summary>
        /// Writes the module's adjustment to a file chosen by the user.
        /// </summary>
        protected async void ExportEepromAdjustmentToXml(AnalogModule analogModule, string proposedFileName)
        {
            // Being async void, this returns to its caller at the first await, before the file is
            // written; exceptions from the save are caught here rather than reaching the caller.
            string fileName = FileDialogProvider.ShowSaveFileDialog(null, proposedFileName, AdjustmentFileExtension, AdjustmentFileFilter);
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            try
            {
                await new XMLAdjustmentExporter(analogModule).SaveToFile(fileName);
            }
            catch (Exception ex)
            {
                ShowErrorInfo($"{ex.Message}{Environment.NewLine}{fileName}");
                return;
            }
            AppendFormattedInfoText($"Adjustment file written: {fileName}");
        }

        /// <summary>
        /// These wrappers pass the AdjustmentIO's success flag through unchanged; any details it
        /// reports arrive through its ErrorText and InfoText changes handled above.
        /// </summary>
        protected bool ReloadAdjustmentFromEeprom() => _adjustmentIo.ReloadAdjustmentDataFromEeprom();

        protected bool SaveDriverAdjustmentsToEeprom() => _adjustmentIo.SaveDriverAdjustmentsToEeprom();

        protected bool ReadModuleAdjustmentValues(uint rangeIndex) => _adjustmentIo.ReadModuleAdjustmentValues(rangeIndex);

        protected bool ReadInitialModuleAdjustmentValues(uint rangeIndex) => _adjustmentIo.ReadInitialModuleAdjustmentValues(rangeIndex);

        protected bool ApplyAiAdjustmentDataToDriver(uint channelIndex, uint rangeIndex) =>
            _adjustmentIo.ApplyAiAdjustmentDataToDriver(channelIndex, rangeIndex);

        protected bool ApplyAoAdjustmentDataToDriver(uint rangeIndex) => _adjustmentIo.ApplyAoAdjustmentDataToDriver(rangeIndex);

        protected bool InitAiModuleChannelAdjustmentValuesToUnadjusted(uint channelIndex, uint rangeIndex) =>
            _adjustmentIo.InitAiModuleChannelAdjustmentValuesToUnadjusted(channelIndex, rangeIndex);

        protected bool InitAoModuleAdjustmentValuesToUnadjusted(uint rangeIndex) =>
            _adjustmentIo.InitAoModuleChannelAdjustmentValuesToUnadjusted(rangeIndex);

        protected bool ResetAiModuleChannelAdjustmentWithEepromValues(uint channelIndex, uint rangeIndex) =>
            _adjustmentIo.ResetAiModuleChannelAdjustmentWithEepromValues(channelIndex, rangeIndex);

        protected bool LoadAiFactoryAdjustmentValues(List<uint> channelIndexes, uint rangeIndex) =>
            _adjustmentIo.LoadAiFactoryAdjustmentValues(channelIndexes, rangeIndex);

        protected bool LoadAoFactoryAdjustmentValues(uint rangeIndex) => _adjustmentIo.LoadAoFactoryAdjustmentValues(rangeIndex);
    }
}
