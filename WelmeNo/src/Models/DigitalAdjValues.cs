using WelmeNo.Utility;

namespace WelmeNo.Models
{
    /// <summary>
    /// The digital values of a channel adjustment: the nominal and actual value of the lower
    /// point (1) and of the upper point (2). All zero means unadjusted, which is also what a new
    /// instance holds.
    /// </summary>
    public class DigitalAdjValues
    {
        public uint Nominal1 { get; set; }
        public uint Actual1 { get; set; }
        public uint Nominal2 { get; set; }
        public uint Actual2 { get; set; }

        /// <summary>
        /// A point counts as applied once it holds values.
        /// </summary>
        public bool IsActual1Applied => Nominal1 != 0 || Actual1 != 0;

        public bool IsActual2Applied => Nominal2 != 0 || Actual2 != 0;

        public AdjustmentValuesStatus AdjValueStatus
        {
            get
            {
                if (IsActual1Applied && IsActual2Applied)
                {
                    return AdjustmentValuesStatus.Complete;
                }
                return (IsActual1Applied || IsActual2Applied) ? AdjustmentValuesStatus.Incomplete : AdjustmentValuesStatus.Unadjusted;
            }
        }

        public void SetToUnadjusted()
        {
            SetValue(0);
        }

        public void SetValues(DigitalAdjValues digitalAdjValues)
        {
            Nominal1 = digitalAdjValues.Nominal1;
            Actual1 = digitalAdjValues.Actual1;
            Nominal2 = digitalAdjValues.Nominal2;
            Actual2 = digitalAdjValues.Actual2;
        }

        /// <summary>
        /// Sets all four values to the same value.
        /// </summary>
        public void SetValue(uint value)
        {
            Nominal1 = value;
            Actual1 = value;
            Nominal2 = value;
            Actual2 = value;
        }
    }
}
