/*
 * Plain record carrying one channel's nominal and measured adjustment values, their deviations and
 * RMSD for a single module, channel, range and adjustment part.
 */
namespace WelmeNo.Models
{
    public class AcquiredValuesDTO
    {
        public uint ModuleIndex;
        public uint ChannelIndex;
        public uint RangeIndex;
        public WelmeNo.Utility.AdjustmentPart AdjustmentPart;
        public uint NominalDigital;
        public double NominalPhysical;
        public uint ActualDigital;
        public double ActualPhysical;
        /// <summary>
        /// Signed because the actual value may lie below the nominal one.
        /// </summary>
        public int DeviationDigital;
        public double DeviationPhysical;
        public double DeviationPercent;
        public uint Rmsd;
        public bool IsActualValueApplied;
        public WelmeNo.Utility.AdjustmentValuesStatus Status;
    }
}
