/*
 * Wraps one analog output module of a board. The constructor registers the driver's ranges with
 * the base class, and WriteValue and Reset pass straight to the driver, reporting failures through
 * SetErrorText. Adjustment work goes through a list of AdjRange entries indexed by range number,
 * and every adjustment member indexes that list, so InitAdjustmentData must fill it first and each
 * range index must be below NumberOfRanges. UpdateAcquiredValue turns a nominal and an actual code
 * into physical values and deviations before handing them to the range entry.
 * GetDriverAdjustmentValuesChangedText gathers the per-range change texts into one indented
 * report.
 */
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;
using WelmeNo.Utility;
using System;
using System.Collections.Generic;

namespace WelmeNo.Models
{
    /// <summary>
    /// Analog output module: writes single values and keeps one adjustment entry per range.
    /// </summary>
    public class AoModule : AnalogModule
    {
        /// <summary>
        /// Null until InitAdjustmentData runs; afterwards each entry sits at the position equal to
        /// its range index.
        /// </summary>
        private List<AdjRange> _adjRanges;

        public AoModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQAOModuleInfo aoModuleInfo) :
            base(board, moduleIndex, ref moduleInfo)
        {
            SetAnalogModuleInfo(aoModuleInfo.NumberOfRanges);
            for (uint i = 0; i < aoModuleInfo.NumberOfRanges; i++)
            {
                ADQAORange range = aoModuleInfo.Ranges[i];
                // Ranges are added in driver order, so a range index is also its position in
                // ModuleRanges, which UpdateAcquiredValue relies on.
                AddAnalogRange(i, range.DigitalMin, range.DigitalMax, range.PhysicalUnit, range.PhysicalMin, range.PhysicalMax);
            }
        }

        public bool WriteValue(uint digitalValue)
        {
            // The value is a raw digital code; turning a physical value into a code, for example
            // with AnalogModuleRange.PhysicalToDigital, is left to the caller.
            uint retval = AdqDriver.adqWriteSingle(_boardIndex, _moduleIndex, digitalValue);
            if (retval != AdqDriver.ADQ_EOK)
            {
                SetErrorText("adqWriteSingle", retval);
            }
            return retval == AdqDriver.ADQ_EOK;
        }

        public bool Reset()
        {
            uint retval = AdqDriver.adqResetModule(_boardIndex, _moduleIndex);
            if (retval == AdqDriver.ADQ_EOK)
            {
                // Success is reported through InfoText and failure through SetErrorText, while the
                // return value gives the caller the same outcome.
                InfoText = string.Format("Reset Module {0}", _moduleIndex);
            }
            else
            {
                SetErrorText("adqResetModule", retval);
            }
            return retval == AdqDriver.ADQ_EOK;
        }

        /// <summary>
        /// Creates the per-range entries only once; later calls keep the existing data. Must run
        /// before the other adjustment members, which index the list.
        /// </summary>
        public void InitAdjustmentData()
        {
            if (_adjRanges == null)
            {
                _adjRanges = new List<AdjRange>();
                for (uint i = 0; i < NumberOfRanges; i++)
                {
                    _adjRanges.Add(new AdjRange(i));
                }
            }
        }

        internal void SetAcquiredValuesToUnadjusted(uint moduleIndex, uint selectedRangeIndex)
        {
            // If InitAdjustmentData has not run, the list is still null and this throws.
            _adjRanges[(int)selectedRangeIndex].SetAoAcquiredValuesToUnadjusted(moduleIndex, selectedRangeIndex);
        }

        internal void SetAoAdjustmentValues(AdjustmentIoData adjustmentIoData, AdjustmentValueType[] adjValueTypes, uint selectedRangeIndex)
        {
            // The entry is chosen by the range in the data, not by selectedRangeIndex, which is
            // only passed on.
            _adjRanges[(int)adjustmentIoData.RangeIndex].SetAdjustmentValues(adjustmentIoData, adjValueTypes, selectedRangeIndex);
        }

        internal void ReloadAoAdjustmentValues(AdjustmentValueType[] adjValueTypes, uint moduleIndex, uint rangeIndex)
        {
            _adjRanges[(int)rangeIndex].ReloadAoAdjustmentValues(adjValueTypes, moduleIndex, rangeIndex);
        }

        internal AdjustmentIoData GetAoAdjustmentValues(AdjustmentValueType adjValueType, uint moduleIndex, uint rangeIndex)
        {
            return _adjRanges[(int)rangeIndex].GetAoAdjustmentValues(adjValueType, moduleIndex, rangeIndex);
        }

        internal void ReloadOriginalEepromValuesToAcquisition(uint moduleIndex, uint rangeIndex)
        {
            _adjRanges[(int)rangeIndex].ReloadAoOriginalEepromValuesToAcquisition(moduleIndex, rangeIndex);
        }

        internal void UpdateAcquiredValue(AdjustmentPart adjustmentPart, uint nominalDigital, uint actualDigital, uint selectedRangeIndex)
        {
            AdjRange adjRange = _adjRanges[(int)selectedRangeIndex];
            // ModuleRanges and _adjRanges share the same index, so both objects describe the same
            // range.
            AnalogModuleRange mRange = ModuleRanges[(int)selectedRangeIndex];
            AcquiredValuesDTO acqValues = new AcquiredValuesDTO()
            {
                ModuleIndex = _moduleIndex,
                RangeIndex = selectedRangeIndex,
                AdjustmentPart = adjustmentPart,
                NominalDigital = nominalDigital,
                NominalPhysical = mRange.DigitalToPhysical(nominalDigital),
                ActualDigital = actualDigital,
                ActualPhysical = mRange.DigitalToPhysical(actualDigital),
            };

            // Both values are cast to int first so a reading below nominal gives a negative
            // deviation. Example: nominal 1000, actual 990 gives -10 codes, -10/65535 of the range
            // times 100 percent.
            int deviationDigital = (int)actualDigital - (int)nominalDigital;
            acqValues.DeviationDigital = deviationDigital;
            // Because the conversion is linear, this equals the digital deviation times
            // PhysicalResolution.
            acqValues.DeviationPhysical = acqValues.ActualPhysical - acqValues.NominalPhysical;
            acqValues.DeviationPercent = deviationDigital * 100.0 / mRange.DigitalRange;

            adjRange.UpdateAcquiredValues(acqValues);
        }

        internal string GetDriverAdjustmentValuesChangedText(int stringIndent)
        {
            int indentChars = AdqCommon.IndentChars;
            string text = string.Empty;

            AdjRange adjRange;
            string moduleTextsToBeAppended = string.Empty;
            // Every range is visited, so the list must already hold NumberOfRanges entries.
            for (uint i = 0; i < NumberOfRanges; i++)
            {
                adjRange = _adjRanges[(int)i];
                // Range texts get one indent level more than the module heading, which nests them
                // under it.
                moduleTextsToBeAppended += adjRange.GetDriverAdjustmentValuesChangedText(stringIndent + 1);
            }
            // A module heading is written only when at least one range reports changes.
            if (!string.IsNullOrEmpty(moduleTextsToBeAppended))
            {
                // The heading is indented by stringIndent times AdqCommon.IndentChars spaces; an
                // indent of 0 puts it at column zero.
                text = new string(' ', stringIndent * indentChars) + "- Module " + _moduleIndex.ToString() + Environment.NewLine + moduleTextsToBeAppended;
            }

            return text;
        }
    }
}
