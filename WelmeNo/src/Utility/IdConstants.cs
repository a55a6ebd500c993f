/*
 * Assigns integer IDs to tree view rows in separate blocks: board properties from 10, range
 * settings from 1000, and measured, driver and EEPROM values in fixed ranges. It also holds string
 * names for the row groups. IdsAoModule and IdsRange gather subsets so callers can loop over them.
 * IDs are only distinct within a block: the measured values reuse 10 to 26, which the board
 * properties also occupy.
 */
namespace WelmeNo.Utility
{
    /// <summary>
    /// Defines constants for the tree view item identifiers.
    /// </summary>
    public static class IdConstants
    {
        /// <summary>
        /// Changing a base shifts every ID built from it, e.g. IdAdjustmentCurrent is 10 + 16 = 26.
        /// </summary>
        private const int IdBaseBoard = 10;                              // identifiers for board properties
        private const int IdBaseRange = 1000;                            // identifiers for generic module settings

        // board properties
        public static readonly int IdBoardName = IdBaseBoard;
        /// <summary>
        /// Board IDs run without gaps from 10 to 26, in the order listed.
        /// </summary>
        public static readonly int IdBoardIndex = IdBaseBoard + 1;
        public static readonly int IdModuleIndex = IdBaseBoard + 2;
        public static readonly int IdVendorId = IdBaseBoard + 3;
        public static readonly int IdDeviceId = IdBaseBoard + 4;
        public static readonly int IdSerialNr = IdBaseBoard + 5;
        public static readonly int IdNumberOfChannels = IdBaseBoard + 6;
        public static readonly int IdDescription = IdBaseBoard + 7;
        public static readonly int IdMaxFrequency = IdBaseBoard + 8;
        public static readonly int IdMinSampleTime = IdBaseBoard + 9;
        public static readonly int IdSharedDataRate = IdBaseBoard + 10;
        public static readonly int IdDefaultSampleFrequency = IdBaseBoard + 11;
        public static readonly int IdDefaultNumberOfFrames = IdBaseBoard + 12;
        public static readonly int IdDefaultAdjustmentTolerance = IdBaseBoard + 13;
        public static readonly int IdAdjustmentOnBoot = IdBaseBoard + 14;
        public static readonly int IdAdjustmentOnAdjustmentStart = IdBaseBoard + 15;
        public static readonly int IdAdjustmentCurrent = IdBaseBoard + 16;

        /// <summary>
        /// Picks five of the seventeen board IDs; the rest are not in this list.
        /// </summary>
        public static readonly int[] IdsAoModule = { IdModuleIndex,
                                                     IdDescription,
                                                     IdAdjustmentOnBoot,
                                                     IdAdjustmentOnAdjustmentStart,
                                                     IdAdjustmentCurrent };

        // generic module settings
        public static readonly int IdAdjustmentToleranceDigital = IdBaseRange + 0;
        /// <summary>
        /// Range settings run from 1000 to 1006, well above the board block.
        /// </summary>
        public static readonly int IdPhysicalRange = IdBaseRange + 1;
        public static readonly int IdDigitalRange = IdBaseRange + 2;
        public static readonly int IdRangeAdjLimitsPhysical = IdBaseRange + 3;
        public static readonly int IdRangeAdjLimitsDigital = IdBaseRange + 4;
        public static readonly int IdRangeResolutionDigital = IdBaseRange + 5;
        public static readonly int IdRangeResolutionPhysical = IdBaseRange + 6;

        /// <summary>
        /// Holds all seven range IDs in ascending order.
        /// </summary>
        public static readonly int[] IdsRange = { IdAdjustmentToleranceDigital,
                                                  IdPhysicalRange,
                                                  IdDigitalRange,
                                                  IdRangeAdjLimitsPhysical,
                                                  IdRangeAdjLimitsDigital,
                                                  IdRangeResolutionDigital,
                                                  IdRangeResolutionPhysical };

        /// <summary>
        /// Group keys are text, unlike the integer row IDs.
        /// </summary>
        public static readonly string IdGroupAdjustment = "Adjustment";
        public static readonly string IdGroupMeasured = "Acquisition";
        public static readonly string IdGroupDriver = "Driver";
        public static readonly string IdGroupEeprom = "EEPROM";

        // measured values
        public static readonly int IdAcqAcquisitionStatus = 10;
        /// <summary>
        /// Upper values use 11 to 16 and lower values 21 to 26 in matching order, so adding 10 to
        /// an upper ID gives its lower partner. Digital nominal and actual values sit at 31 to 34.
        /// </summary>
        public static readonly int IdAcqNominalUpperPhysical = 11;
        public static readonly int IdAcqActualUpperPhysical = 12;
        public static readonly int IdAcqDeviationUpperDigital = 13;
        public static readonly int IdAcqDeviationUpperPhysical = 14;
        public static readonly int IdAcqDeviationUpperPercent = 15;
        public static readonly int IdAcqRmsdUpper = 16;
        public static readonly int IdAcqNominalLowerPhysical = 21;
        public static readonly int IdAcqActualLowerPhysical = 22;
        public static readonly int IdAcqDeviationLowerDigital = 23;
        public static readonly int IdAcqDeviationLowerPhysical = 24;
        public static readonly int IdAcqDeviationLowerPercent = 25;
        public static readonly int IdAcqRmsdLower = 26;
        public static readonly int IdAcqNominalUpperDigital = 31;
        public static readonly int IdAcqActualUpperDigital = 32;
        public static readonly int IdAcqNominalLowerDigital = 33;
        public static readonly int IdAcqActualLowerDigital = 34;

        // driver
        public static readonly int IdDrvValueStatus = 40;
        /// <summary>
        /// Driver physical values take 41 to 44 and digital values 51 to 54, each in the order
        /// nominal upper, actual upper, nominal lower, actual lower.
        /// </summary>
        public static readonly int IdDrvNominalUpperPhysical = 41;
        public static readonly int IdDrvActualUpperPhysical = 42;
        public static readonly int IdDrvNominalLowerPhysical = 43;
        public static readonly int IdDrvActualLowerPhysical = 44;
        public static readonly int IdDrvNominalUpperDigital = 51;
        public static readonly int IdDrvActualUpperDigital = 52;
        public static readonly int IdDrvNominalLowerDigital = 53;
        public static readonly int IdDrvActualLowerDigital = 54;

        // eeprom
        public static readonly int IdEepValueStatus = 60;
        /// <summary>
        /// EEPROM rows hold only digital values, 61 to 64, in the same order as the driver's
        /// digital block.
        /// </summary>
        public static readonly int IdEepNominalUpperDigital = 61;
        public static readonly int IdEepActualUpperDigital = 62;
        public static readonly int IdEepNominalLowerDigital = 63;
        public static readonly int IdEepActualLowerDigital = 64;
    }
}
