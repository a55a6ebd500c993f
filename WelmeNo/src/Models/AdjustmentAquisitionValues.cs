/*
 * Extends the digital adjustment values of DigitalAdjValues with physical values, deviations and
 * an RMSD for two adjustment points, where slot 1 is the Lower part and slot 2 the Upper part.
 * UpdateAcquiredValues copies an AcquiredValuesDTO into the slot chosen by its part, and
 * GetAcquiredValues builds such a DTO from a slot. SetToUnadjusted and SetValues run the base
 * class version first and then clear every field declared here.
 */
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    public class AdjustmentAquisitionValues : DigitalAdjValues
    {
        public double Nominal1Physical { get; set; }
        public double Actual1Physical { get; set; }
        public int Deviation1Digital { get; set; }
        public double Deviation1Physical { get; set; }
        public double Deviation1Percent { get; set; }
        public uint Rmsd1 { get; set; }
        public double Nominal2Physical { get; set; }
        public double Actual2Physical { get; set; }
        public int Deviation2Digital { get; set; }
        public double Deviation2Physical { get; set; }
        public double Deviation2Percent { get; set; }
        public uint Rmsd2 { get; set; }

        /// <summary>
        /// Calls the base class's version, then clears the physical, deviation and RMSD fields of
        /// both slots.
        /// </summary>
        public void SetToUnadjusted()
        {
            base.SetToUnadjusted();
            ResetAcquisitionValues();
        }

        /// <summary>
        /// Takes the digital values from the argument through the base class, then clears the
        /// fields declared here, so no stale acquisition results remain beside the new digital
        /// values.
        /// </summary>
        public void SetValues(DigitalAdjValues digitalAdjValues)
        {
            base.SetValues(digitalAdjValues);
            ResetAcquisitionValues();
        }

        /// <summary>
        /// Writes the DTO into slot 2 for Upper or slot 1 for Lower, then writes the slot's applied
        /// flag and the current status back into the same DTO, so the caller sees the state after
        /// the update; any other part changes nothing.
        /// </summary>
        public void UpdateAcquiredValues(AcquiredValuesDTO acquiredValues)
        {
            if (acquiredValues.AdjustmentPart == AdjustmentPart.Upper)
            {
                Nominal2 = acquiredValues.NominalDigital;
                Nominal2Physical = acquiredValues.NominalPhysical;
                Actual2 = acquiredValues.ActualDigital;
                Actual2Physical = acquiredValues.ActualPhysical;
                Deviation2Digital = acquiredValues.DeviationDigital;
                Deviation2Physical = acquiredValues.DeviationPhysical;
                Deviation2Percent = acquiredValues.DeviationPercent;
                Rmsd2 = acquiredValues.Rmsd;
                acquiredValues.IsActualValueApplied = IsActual2Applied;
                acquiredValues.Status = AdjValueStatus;
                // Returning here keeps the Lower check from running for an Upper DTO.
                return;
            }

            if (acquiredValues.AdjustmentPart == AdjustmentPart.Lower)
            {
                Nominal1 = acquiredValues.NominalDigital;
                Nominal1Physical = acquiredValues.NominalPhysical;
                Actual1 = acquiredValues.ActualDigital;
                Actual1Physical = acquiredValues.ActualPhysical;
                Deviation1Digital = acquiredValues.DeviationDigital;
                Deviation1Physical = acquiredValues.DeviationPhysical;
                Deviation1Percent = acquiredValues.DeviationPercent;
                Rmsd1 = acquiredValues.Rmsd;
                acquiredValues.IsActualValueApplied = IsActual1Applied;
                acquiredValues.Status = AdjValueStatus;
            }
        }

        /// <summary>
        /// Clears only the fields declared in this class; Nominal, Actual and the applied flags
        /// stay as the base class left them.
        /// </summary>
        private void ResetAcquisitionValues()
        {
            Nominal1Physical = 0.0;
            Actual1Physical = 0.0;
            Deviation1Digital = 0;
            Deviation1Physical = 0.0;
            Deviation1Percent = 0.0;
            Rmsd1 = 0;
            Nominal2Physical = 0.0;
            Actual2Physical = 0.0;
            Deviation2Digital = 0;
            Deviation2Physical = 0.0;
            Deviation2Percent = 0.0;
            Rmsd2 = 0;
        }

        /// <summary>
        /// Builds a DTO with the given indexes, part and current status, then fills the values from
        /// slot 2 for Upper or slot 1 for Lower. For any other part the value fields keep their
        /// defaults.
        /// </summary>
        public AcquiredValuesDTO GetAcquiredValues(uint moduleIndex, uint channelIndex, uint rangeIndex, AdjustmentPart adjustmentPart)
        {
            var adjValues = new AcquiredValuesDTO
            {
                ModuleIndex = moduleIndex,
                ChannelIndex = channelIndex,
                RangeIndex = rangeIndex,
                AdjustmentPart = adjustmentPart,
                Status = AdjValueStatus
            };
            if (adjustmentPart == AdjustmentPart.Upper)
            {
                adjValues.NominalDigital = Nominal2;
                adjValues.NominalPhysical = Nominal2Physical;
                adjValues.ActualDigital = Actual2;
                adjValues.ActualPhysical = Actual2Physical;
                adjValues.DeviationDigital = Deviation2Digital;
                adjValues.DeviationPhysical = Deviation2Physical;
                adjValues.DeviationPercent = Deviation2Percent;
                adjValues.Rmsd = Rmsd2;
                adjValues.IsActualValueApplied = IsActual2Applied;
            }
            else
                if (adjustmentPart == AdjustmentPart.Lower)
            {
                adjValues.NominalDigital = Nominal1;
                adjValues.NominalPhysical = Nominal1Physical;
                adjValues.ActualDigital = Actual1;
                adjValues.ActualPhysical = Actual1Physical;
                adjValues.DeviationDigital = Deviation1Digital;
                adjValues.DeviationPhysical = Deviation1Physical;
                adjValues.DeviationPercent = Deviation1Percent;
                adjValues.Rmsd = Rmsd1;
                adjValues.IsActualValueApplied = IsActual1Applied;
            }
            return adjValues;
        }
    }
}
