/*
 * Holds the shared display labels, adjustment point names, default numbers and small helpers used
 * on the adjustment screens. The label strings and point names are plain readonly text.
 * GetAdjustmentStatusText turns a status and a value source into a short word for display, and the
 * two hex helpers parse 0x-prefixed text into unsigned numbers.
 */
using System.Globalization;

namespace WelmeNo.Utility
{
    public static class AdjustmentCommon
    {
        /// <summary>
        /// Display labels for rows. Several carry the same text as the adjustment point names
        /// below, such as "Nominal Upper", so changing one does not change the other.
        /// </summary>
        public static readonly string TxtBoardName = "Board Name";
        public static readonly string TxtBoardIndex = "Board Index";
        public static readonly string TxtVendorId = "Vendor ID";
        public static readonly string TxtDeviceId = "Device ID";
        public static readonly string TxtSerialNumber = "Serial Number";
        public static readonly string TxtModuleIndex = "Module Index";
        public static readonly string TxtDescription = "Description";
        public static readonly string TxtNumberOfChannels = "Number of Channels";
        public static readonly string TxtMaxFrequency = "Max. Frequency";
        public static readonly string TxtMinSampleTime = "Min. Sample Time";
        public static readonly string TxtSharedDataRate = "Shared Data Rate";
        public static readonly string TxtDefaultSampleFrequency = "Default Sample Frequency";
        public static readonly string TxtDefaultNumberOfFrames = "Default Number of Frames";
        public static readonly string TxtAdjustmentOnBoot = "Default Adjustment on Boot";
        public static readonly string TxtAdjustmentOnInitialStart = "Initial Adjustment on Start";
        public static readonly string TxtSelectedAdjustment = "Selected Adjustment";
        public static readonly string TxtDefaultAdjustmentTolerance = "Default Adjustment Tolerance";
        public static readonly string TxtAdjustmentToleranceDigital = "Adjustment Tolerance Digital";
        public static readonly string TxtPhysicalRange = "Physical Range";
        public static readonly string TxtDigitalResolution = "Digital Resolution";
        public static readonly string TxtDigitalRange = "Digital Range";
        public static readonly string TxtRangeAdjLimitsPhysical = "Adjustment Range Limits";
        public static readonly string TxtRangeAdjLimitsDigital = "Adjustment Range Limits Digital";
        public static readonly string TxtRangeResolutionPhysical = "Physical Resolution";
        public static readonly string TxtNominalUpper = "Nominal Upper";
        public static readonly string TxtActualUpper = "Actual Upper";
        public static readonly string TxtAcqDeviationUpperDigital = "Deviation Upper Digital";
        public static readonly string TxtAcqDeviationUpperPhysical = "Deviation Upper";
        public static readonly string TxtAcqDeviationUpperPercent = "Deviation Upper [%]";
        public static readonly string TxtAcqRmsdUpper = "RMSD Upper";
        public static readonly string TxtNominalLower = "Nominal Lower";
        public static readonly string TxtActualLower = "Actual Lower";
        public static readonly string TxtAcqDeviationLowerDigital = "Deviation Lower Digital";
        public static readonly string TxtAcqDeviationLowerPhysical = "Deviation Lower";
        public static readonly string TxtAcqDeviationLowerPercent = "Deviation Lower [%]";
        public static readonly string TxtAcqRmsdLower = "RMSD Lower";
        public static readonly string TxtValueStatus = "Value Status";

        /// <summary>
        /// Lists the two parts upper first and lower second, the same order as
        /// AdjustmentPointNames.
        /// </summary>
        public static readonly AdjustmentPart[] AdjusmentParts = { AdjustmentPart.Upper, AdjustmentPart.Lower };
        public static readonly string AdjustmentPointNameUpper = "Nominal Upper";
        public static readonly string AdjustmentPointNameLower = "Nominal Lower";
        public static readonly string AdjustmentPointNameActualUpper = "Actual Upper";
        public static readonly string AdjustmentPointNameActualLower = "Actual Lower";
        /// <summary>
        /// Static readonly fields initialize in textual order, so this array must stay below the
        /// two names it uses, and NumberOfAdjustmentPoints must stay below it. Moved above, it
        /// would read a null array and the type's initialization would fail. With two names the
        /// count is 2.
        /// </summary>
        public static readonly string[] AdjustmentPointNames = { AdjustmentPointNameUpper, AdjustmentPointNameLower };
        public static readonly int NumberOfAdjustmentPoints = AdjustmentPointNames.Length;

        public static readonly uint AdjustmentTrimmingDigital = 400;
        public static readonly double MaxAdjustmentTolerancePercent = 0.5;
        public static readonly double DefaultSampleFrequency = 100000.0;
        public static readonly uint DefaultNumberOfFrames = 100000;
        public static readonly uint Point2UnadjustedValue = 1u;
        public static readonly uint Point1UnadjustedValue = 0u;

        /// <summary>
        /// Maps a status to a display word. The value type only matters for Complete: Driver gives
        /// "Used", Eeprom gives "Saved" and any other type gives "Complete". An enum value not
        /// listed here, such as a number cast to the enum, falls back to its ToString text.
        /// </summary>
        public static string GetAdjustmentStatusText(AdjustmentValuesStatus adjValueStatus,
                                                     AdjustmentValueType adjValueType)
        {
            return adjValueStatus switch
            {
                AdjustmentValuesStatus.Invalid => "Invalid",
                AdjustmentValuesStatus.Ignore => "Ignored",
                AdjustmentValuesStatus.Unadjusted => "Unadjusted",
                AdjustmentValuesStatus.Incomplete => "Incomplete",
                AdjustmentValuesStatus.Complete => adjValueType switch
                {
                    AdjustmentValueType.Driver => "Used",
                    AdjustmentValueType.Eeprom => "Saved",
                    _ => "Complete",
                },
                _ => adjValueStatus.ToString(),
            };
        }

        /// <summary>
        /// Drops the first two characters without checking them and parses the rest as hex, e.g.
        /// "0x1A2B" becomes "1A2B" and then 6699. Text shorter than two characters makes Remove
        /// throw, non-hex digits throw FormatException, and a value above uint.MaxValue throws
        /// OverflowException.
        /// </summary>
        public static uint HexToUint(string hex)
        {
            string cleanHex = hex.Remove(0, 2);
            return uint.Parse(cleanHex, NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Same steps as HexToUint but for 16 bits, so "0xFFFF" gives 65535 while "0x10000" throws
        /// OverflowException.
        /// </summary>
        public static ushort HexToUshort(string hex)
        {
            string cleanHex = hex.Remove(0, 2);
            return ushort.Parse(cleanHex, NumberStyles.AllowHexSpecifier);
        }
    }
}
