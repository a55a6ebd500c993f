/*
 * Runs one step of an analog-input adjustment as a dialog. It shows which channels to connect,
 * lets the user enter a nominal physical value or the matching digital value, and writes the
 * accepted pair back into the shared InputAiDTO. The DTO starts out marked cancelled, and only
 * OkExecute clears that flag and copies the values, so any other way of closing leaves it
 * cancelled. NominalPhysicalText and NominalDigital update each other through the analog range
 * conversions, and their change checks end the back-and-forth. Validation errors are kept in
 * _errorInfo, exposed through IDataErrorInfo, and they gate OkCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using WelmeNo.Utility;

namespace WelmeNo.ViewModels
{
    public class ProvideInputAiViewModel : ViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Shared with the caller in both directions: it supplies the range, the initial values and
        /// the other point's data, and it receives IsCancelled and the updated digital and physical
        /// values.
        /// </summary>
        private InputAiDTO _inputAiDTO;
        /// <summary>
        /// Maps a property name to its current error message. An entry exists only while that
        /// property is invalid, so an empty dictionary is what enables OK.
        /// </summary>
        private Dictionary<string, string> _errorInfo;

        // GUI properties
        private double _nominalPhysical;
        /// <summary>
        /// Holds the text shown in the edit box, which may be invalid while an error is recorded.
        /// _nominalPhysical keeps the last parsed value instead.
        /// </summary>
        private string _nominalPhysicalText;
        private uint _nominalDigital;

        public RelayCommand ResetValueCommand { get; private set; }

        // A delegated command, which uses CommandParameter's "IClosable" interface,
        // is used to close/cancel the window.
        public RelayCommand<IClosable> CancelCommand { get; private set; }
        public RelayCommand<IClosable> OkCommand { get; private set; }

        public ProvideInputAiViewModel(InputAiDTO inputAiDTO)
        {
            _errorInfo = new Dictionary<string, string>();
            _inputAiDTO = inputAiDTO;

            // Starting as cancelled means that closing through CancelCommand or the window frame
            // reports cancellation without further code.
            _inputAiDTO.IsCancelled = true;

            LabelContentCurrentStep = string.Format(
                "Adjustment step {0} of {1}",
                inputAiDTO.CurrentStepNumber,
                inputAiDTO.NumberOfSteps);
            LabelContentCurrentAcquisitionStep = string.Format(
                "Acquisition for '{0}' value",
                inputAiDTO.AdjustmentPointName);
            LabelContentValueName = inputAiDTO.ValueName;

            // The backing fields are set directly, not through the properties, because the
            // NominalPhysicalText setter calls OkCommand.RaiseCanExecuteChanged and OkCommand does
            // not exist until InitCommands runs.
            _nominalPhysical = inputAiDTO.InitialPhysicalValue;
            _nominalPhysicalText = string.Format(AdqCommon.PhysicalNumberFormat, inputAiDTO.InitialPhysicalValue);
            _nominalDigital = inputAiDTO.InitialDigitalValue;

            InitConnectChannelText(inputAiDTO.ChannelIndexes.Count, inputAiDTO.NumberOfChannels);
            InitChannelText(inputAiDTO.ChannelIndexes, inputAiDTO.NumberOfChannels);
            InitCommands();
        }

        private void InitCommands()
        {
            ResetValueCommand = new RelayCommand(ResetValueExecute, false);

            CancelCommand = new RelayCommand<IClosable>(CancelExecute, false);
            // OK is enabled only while InputHasNoErrors is true. The NominalPhysicalText setter
            // re-queries it after every change.
            OkCommand = new RelayCommand<IClosable>(
                OkExecute,
                CanOkExecute, false);
        }

        private void ResetValueExecute()
        {
            // This goes through the property setter, so a changed digital value also pushes the
            // matching physical text.
            NominalDigital = _inputAiDTO.InitialDigitalValue;
            // Also replaces invalid text when the digital value is still the initial one.
            NominalPhysicalText = string.Format(AdqCommon.PhysicalNumberFormat, _inputAiDTO.InitialPhysicalValue);
        }

        private bool CanOkExecute(IClosable arg)
        {
            return InputHasNoErrors;
        }

        private void OkExecute(IClosable window)
        {
            // OK can only run with no recorded errors, so the copied pair comes from an entry that
            // passed both validations.
            _inputAiDTO.IsCancelled = false;
            _inputAiDTO.UpdatedDigitalValue = _nominalDigital;
            _inputAiDTO.UpdatedPhysicalValue = _nominalPhysical;
            CloseWindow(window);
        }

        private void CancelExecute(IClosable window)
        {
            CloseWindow(window);
        }

        private void CloseWindow(IClosable window)
        {
            // With no CommandParameter bound, window is null and nothing is closed, but OkExecute
            // still records the result.
            if (window != null)
            {
                window.Close();
            }
        }

        #region Public methods

        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
        }

        private void InitConnectChannelText(int numberSelected, uint numberOfChannels)
        {
            string channelText;
            // Examples: 1 selected gives "channel"; 4 of 4 gives "channels"; 2 of 4 gives "2
            // channels". The singular case is checked first, so 1 of 1 is also "channel".
            if (numberSelected == 1)
            {
                channelText = "channel";    // singular
            }
            else if (numberSelected == numberOfChannels)
            {
                channelText = "channels";    // plural
            }
            else
            {
                channelText = string.Format("{0} channels", numberSelected);
            }

            LabelContentConnectChannel = string.Format(
                "Please connect the following {0} to your power-supply or calibrator:",
                channelText);
        }

        private void InitChannelText(List<uint> channelIndexes, uint numberOfChannels)
        {
            // For example, indexes {0,1,2,3} of 4 give "\t- All 4 channels", while a
            // single-channel device takes the list branch even when its one channel is selected.
            if (channelIndexes.Count == numberOfChannels && numberOfChannels > 1)
            {
                LabelContentChannels = string.Format("\t- All {0} channels", numberOfChannels);
            }
            else
            {
                var text = string.Empty;
                foreach (var index in channelIndexes)
                {
                    // Each entry ends with a newline, so the text has a trailing line break, and
                    // an empty list yields an empty string.
                    text += "\t- Channel " + index + Environment.NewLine;
                }

                LabelContentChannels = text;
            }
        }

        #endregion Public methods

        #region GUI Properties/Control
        public string LabelContentCurrentStep { get; }
        public string LabelContentCurrentAcquisitionStep { get; }
        public string LabelContentChannels { get; private set; }
        public string LabelContentConnectChannel { get; private set; }
        public string LabelContentValueName { get; }

        public string NominalPhysicalText
        {
            get { return _nominalPhysicalText; }
            set
            {
                // The equality check also ends the mutual update with NominalDigital: when that
                // setter writes text equal to the current text, nothing runs again.
                if (_nominalPhysicalText != value)
                {
                    // A null or empty error string means the text parsed into val.
                    string error = InputValidation.ValidateDoubleValue(value, out double val);
                    if (string.IsNullOrEmpty(error))
                    {
                        // The parsed value goes through the range's GetExactDoubleValue, and the
                        // text is rebuilt from that result, so the displayed text can differ from
                        // what was typed.
                        _nominalPhysical = _inputAiDTO.AnalogRange.GetExactDoubleValue(val, _inputAiDTO.DefaultPhysicalValue);
                        _nominalPhysicalText = string.Format(AdqCommon.PhysicalNumberFormat, _nominalPhysical);
                        // The candidate digital value is checked against the other adjustment
                        // point's digital value and name before it is accepted.
                        var digitalValue = _inputAiDTO.AnalogRange.PhysicalToDigital(_nominalPhysical);
                        error = InputValidation.ValidateSameValueOtherPoint(
                            digitalValue,
                            _inputAiDTO.DigitalValueOtherPoint,
                            _inputAiDTO.ValueNameOtherPoint);
                        // NominalDigital is written only when the value is valid and has changed.
                        // Its setter converts back to physical and re-enters this setter only if
                        // the round trip gives a value different from _nominalPhysical.
                        if (string.IsNullOrEmpty(error) &&
                            digitalValue != _nominalDigital)
                        {
                            NominalDigital = digitalValue;
                        }
                    }

                    if (!string.IsNullOrEmpty(error))
                    {
                        // When only the second check fails, _nominalPhysical already holds the new
                        // value while _nominalDigital keeps the old one. This mismatch is harmless
                        // because the recorded error keeps OK disabled.
                        _errorInfo.AddOrUpdate("NominalPhysicalText", error);
                        _nominalPhysicalText = value; // Set this to the wanted value, to let the user change the value to a valid one
                    }
                    else
                    {
                        _errorInfo.Remove("NominalPhysicalText");
                    }

                    // The event is raised even on success, so the view shows the reformatted text
                    // rather than the raw input.
                    RaisePropertyChanged(() => NominalPhysicalText);

                    // The error set may have changed, so the view must re-ask whether OK is
                    // allowed.
                    OkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public uint NominalDigital
        {
            get { return _nominalDigital; }
            set
            {
                // This setter runs no validation of its own; the other-point check happens only
                // when the update passes through NominalPhysicalText.
                if (_nominalDigital != value)
                {
                    _nominalDigital = value;
                    RaisePropertyChanged(() => NominalDigital);

                    var physicalValue = _inputAiDTO.AnalogRange.DigitalToPhysical(_nominalDigital);
                    // The text is rewritten only when the physical value actually differs, which
                    // stops the loop between the two setters.
                    if (physicalValue != _nominalPhysical)
                    {
                        NominalPhysicalText = string.Format(AdqCommon.PhysicalNumberFormat, physicalValue);
                    }
                }
            }
        }

        public uint DigitalMinAdjustment
        {
            get { return _inputAiDTO.AnalogRange.DigitalMinAdjustment; }
        }
        public uint DigitalMaxAdjustment
        {
            get { return _inputAiDTO.AnalogRange.DigitalMaxAdjustment; }
        }
        public uint DefaultDigitalValue
        {
            get { return _inputAiDTO.DefaultDigitalValue; }
        }

        #endregion GUI Properties/Control

        #region Error checking

        // IDataErrorInfo
        public bool InputHasNoErrors
        {
            // True when no property currently holds an error; CanOkExecute returns this value.
            get { return _errorInfo.Count == 0; }
        }

        public string this[string propertyName]
        {
            // Returns null for properties without an error, which the binding treats as valid.
            get { return _errorInfo.ContainsKey(propertyName) ? _errorInfo[propertyName] : null; }
        }

        public string Error
        {
            // Returns the same fixed text whether or not errors exist; per-property messages come
            // from the indexer.
            get { return "ProvideInputAiViewModel.Error"; }
        }
        #endregion Error checking
    }
}
