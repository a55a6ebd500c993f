/*
 * Base for analog modules. It holds the list of ranges and tracks which calibration (adjustment)
 * dataset is active on the module through driver calls. The selected and boot adjustments raise
 * change notifications. DetectSupportedUserCalibrations fills UserAdjustments once, and
 * InitAdjustmentIdOnAdjustmentStart records the dataset active when adjustment begins. The
 * Activate methods switch datasets, and SetAdjustmentIdToIdOnStart switches back to the recorded
 * one. Driver failures are reported through SetErrorText.
 */
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;
using WelmeNo.Utility;
using System.Collections.Generic;

namespace WelmeNo.Models
{
    public class AnalogModule : ContinuousModule
    {
        //Private fields
        private KeyValuePair<uint, string> _selectedAdjustment;
        private KeyValuePair<uint, string> _adjustmentOnBoot;

        //Constructors
        public AnalogModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo)
            : base(board, moduleIndex, ref moduleInfo)
        {
            AdjustmentIdOnAdjustmentStart = AdqCommon.AdjustmentUnknown;
            _selectedAdjustment = AdqCommon.AdjustmentUnknown;
            _adjustmentOnBoot = AdqCommon.AdjustmentUnknown;
        }

        protected void AddAnalogRange(uint rangeIndex, uint digitalMin, uint digitalMax, uint physicalUnit, double physicalMin, double physicalMax)
        {
            ModuleRanges.Add(new AnalogModuleRange(rangeIndex, digitalMin, digitalMax, physicalUnit, physicalMin, physicalMax));
        }

        protected void SetAnalogModuleInfo(uint numberOfRanges)
        {
            NumberOfRanges = numberOfRanges;
        }

        //Public properties
        public List<AnalogModuleRange> ModuleRanges { get; } = new List<AnalogModuleRange>();
        public uint NumberOfRanges { get; private set; }
        public bool AdjustmentValuesInitialized { get; set; }

        /// <summary>
        /// Reads the active calibration index from the driver and maps it through
        /// AdqCommon.GetAdjustment. The result is stored both as the start id and as
        /// SelectedAdjustment. On failure both keep their previous values.
        /// </summary>
        public void InitAdjustmentIdOnAdjustmentStart()
        {
            uint retval;
            uint calibrationIndex;
            retval = AdqDriver.adqAnalogGetSelectedCalibration(_boardIndex, _moduleIndex, out calibrationIndex);
            if (retval == AdqDriver.ADQ_EOK)
            {
                AdjustmentIdOnAdjustmentStart = AdqCommon.GetAdjustment(calibrationIndex);
                SelectedAdjustment = AdjustmentIdOnAdjustmentStart;
            }
            else
            {
                SetErrorText("adqAnalogGetSelectedCalibration", retval);
            }
        }

        public KeyValuePair<uint, string> AdjustmentIdOnAdjustmentStart { get; private set; }
        /// <summary>
        /// Does nothing when the start dataset is already selected, or when it is unknown because
        /// reading it failed or never ran.
        /// </summary>
        public void SetAdjustmentIdToIdOnStart()
        {
            if (AdjustmentIdOnAdjustmentStart.Key != _selectedAdjustment.Key && AdjustmentIdOnAdjustmentStart.Key != AdqCommon.AdjustmentUnknown.Key)
            {
                SelectAdjustmentDataset(AdjustmentIdOnAdjustmentStart);
            }
        }

        public List<KeyValuePair<uint, string>> UserAdjustments { get; } = new List<KeyValuePair<uint, string>>();

        /// <summary>
        /// Fills the list only on the first successful call; every failure path leaves it empty so
        /// a later call can try again. The first userCalibrationsCount entries of
        /// AdqCommon.UserAdjustments are taken, in order.
        /// </summary>
        public void DetectSupportedUserCalibrations()
        {
            if (UserAdjustments.Count > 0)
            {
                return;
            }

            uint retval;
            uint calibrationIndex;
            retval = AdqDriver.adqAnalogGetSelectedCalibration(_boardIndex, _moduleIndex, out calibrationIndex);
            if (retval != AdqDriver.ADQ_EOK)
            {
                SetErrorText("adqAnalogGetSelectedCalibration", retval);
                return;
            }

            uint userCalibrationsCount;
            retval = AdqDriver.adqAnalogGetNumberOfUserCalibrations(_boardIndex, _moduleIndex, out userCalibrationsCount);
            if (retval != AdqDriver.ADQ_EOK)
            {
                SetErrorText("adqAnalogGetNumberOfUserCalibrations", retval);
                return;
            }
            if (userCalibrationsCount == 0)
            {
                ErrorText = "There are no User-Calibrations !";
                return;
            }

            for (int i = 0; i < userCalibrationsCount; i++)
            {
                UserAdjustments.Add(AdqCommon.UserAdjustments[i]);
            }
            AdqDriver.adqAnalogSelectCalibration(_boardIndex, _moduleIndex, calibrationIndex); //Restore calibration set before
        }

        /// <summary>
        /// Defaults to the first user adjustment in the table.
        /// </summary>
        public KeyValuePair<uint, string> SelectedUserAdjustment { get; set; } = AdqCommon.UserAdjustments[0];

        public bool ActivateSelectedUserAdjustment()
        {
            return SelectAdjustmentDataset(SelectedUserAdjustment);
        }

        public bool ActivateFactoryAdjustment()
        {
            return SelectAdjustmentDataset(AdqCommon.FactoryAdjustment);
        }

        /// <summary>
        /// Returns true only when the driver accepts the dataset. On failure SelectedAdjustment
        /// becomes unknown rather than keeping the old value, so SetAdjustmentIdToIdOnStart will
        /// try the switch again later.
        /// </summary>
        private bool SelectAdjustmentDataset(KeyValuePair<uint, string> adjustment)
        {
            uint retval = AdqDriver.adqAnalogSelectCalibration(_boardIndex, _moduleIndex, adjustment.Key);
            if (retval == AdqDriver.ADQ_EOK)
            {
                SelectedAdjustment = adjustment;
            }
            else
            {
                SelectedAdjustment = AdqCommon.AdjustmentUnknown;
                SetErrorText("adqAnalogSelectCalibration", retval);
            }
            return retval == AdqDriver.ADQ_EOK;
        }

        public KeyValuePair<uint, string> SelectedAdjustment
        {
            get
            {
                return _selectedAdjustment;
            }
            set
            {
                // KeyValuePair equality compares both the key and the string; a notification is
                // raised only on a real change.
                if (_selectedAdjustment.Equals(value))
                {
                    return;
                }

                _selectedAdjustment = value;
                RaisePropertyChanged(() => SelectedAdjustment);
            }
        }

        public KeyValuePair<uint, string> AdjustmentOnBoot
        {
            get
            {
                return _adjustmentOnBoot;
            }
            set
            {
                // Same change check as SelectedAdjustment.
                if (_adjustmentOnBoot.Equals(value))
                {
                    return;
                }

                _adjustmentOnBoot = value;
                RaisePropertyChanged(() => AdjustmentOnBoot);
            }
        }
    }
}
