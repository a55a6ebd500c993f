namespace WelmeNo.Utility
{
    /// <summary>
    /// Status used when comparing a float value to a range
    /// </summary>
    public enum ValueStatus
    {
        Normal,
        InRange,
        Critical,
        OutOfRange
    }

    /// <summary>
    /// Status of MultiRecordAcquisition. Used to update the GUI.
    /// </summary>
    public enum AcquisitionStatus
    {
        Idle,
        Busy,
        Cancelled,
        Error,
        Ended
    }


    /// <summary>
    /// Status of an adjustment procedure. Used to update the GUI.
    /// </summary>
    public enum AdjustmentValuesStatus : uint
    {
        /// <summary>
        /// AdjustmentParameters object does not describe a valid adjustment setup.
        /// </summary>
        Invalid = 0x00,
        /// <summary>
        /// Adjustment is ignored. Both upper and lower part will be regarded as GOOD.
        /// </summary>
        Ignore = 0x01,
        /// <summary>
        /// No adjustment performed. Adjustment values equals the original,-2^16 or 2^16.
        /// </summary>
        Unadjusted = 0x02,
        /// <summary>
        /// Adjustment performed, but one value is missing.
        /// </summary>
        Incomplete = 0x03,
        /// <summary>
        /// Adjustment performed.
        /// </summary>
        Complete = 0x04
    }

    /// <summary>
    /// The different parts of an adjustment procedure. "Upper" and "Lower" refers to the
    /// Center voltage +/-FS/2. The Lower adjustment is always done before
    /// the Upper adjustment.
    /// </summary>
    public enum AdjustmentPart
    {
        /// <summary>
        /// Upper and Lower are in declaration order here, not in the order the adjustment is done.
        /// </summary>
        Upper,
        Lower
    }

    public enum AdjustmentMethod
    {
        TwoPoints,
        UpperOffset,
        LowerOffset
    }

    public enum AdjustmentValueType
    {
        Acquisition,
        Driver,
        Eeprom,
        Original
    }
}
