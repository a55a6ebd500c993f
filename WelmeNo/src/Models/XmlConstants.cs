/*
 * Holds the fixed XML names, plus one supported file version string, that the rest of the program
 * uses when it writes or reads its XML documents. Every field is a public static readonly string.
 * The class has no methods, no state beyond these values and no required order of use, so a
 * field's text is the only thing other code depends on.
 */
namespace WelmeNo.Models
{
    /// <summary>
    /// Because these fields are static readonly and not const, their values are not copied into
    /// referencing assemblies at compile time, but they also cannot be used as switch case labels
    /// or attribute arguments.
    /// </summary>
    public static class XmlConstants
    {
        /// <summary>
        /// These generic names carry no section prefix, so changing the text of one affects every
        /// use of the field, whatever part of a document it appears in.
        /// </summary>
        public static readonly string XmlValue = "value";
        public static readonly string XmlIndex = "index";
        public static readonly string XmlValueMin = "value_min";
        public static readonly string XmlValueMax = "value_max";
        /// <summary>
        /// Each string is lowercase with underscores, and each field name is an Xml-prefixed
        /// PascalCase form of it, but the two do not always match word for word; when comparing
        /// against a file, go by the string, not the field name.
        /// </summary>
        public static readonly string XmlCynotecSystemInfo = "cynotec_system_info";
        public static readonly string XmlFileVersion = "file_version";
        public static readonly string XmlGeneralInfo = "general_info";
        public static readonly string XmlComment = "comment";
        public static readonly string XmlAppVersion = "app_version";
        public static readonly string XmlMachineName = "machine_name";
        public static readonly string XmlDateTime = "date_time";
        public static readonly string XmlOsVersion = "os_version";
        public static readonly string XmlSystemType = "system_type";
        public static readonly string XmlAppType = "app_type";
        public static readonly string XmlDotNetVersion = "dotnet_version";
        public static readonly string XmlDotNetClrVersion = "dotnet_clr_version";
        public static readonly string XmlCynotecSystem = "cynotec_system";
        public static readonly string XmlLibraryVersion = "library_version";
        public static readonly string XmlLibraryPath = "library_path";
        /// <summary>
        /// Plural and singular names such as boards and board, modules and module, or ranges and
        /// range are separate fields with separate strings, so renaming one leaves the other
        /// unchanged.
        /// </summary>
        public static readonly string XmlCynotecBoards = "cynotec_boards";
        public static readonly string XmlBoard = "board";
        public static readonly string XmlBoardName = "board_name";
        public static readonly string XmlDescription = "description";
        public static readonly string XmlVendorId = "vendor_id";
        public static readonly string XmlDeviceId = "device_id";
        public static readonly string XmlSerialNumber = "serial_number";
        public static readonly string XmlFirmwareVersion = "firmware_version";
        public static readonly string XmlDriverName = "driver_name";
        public static readonly string XmlDriverVersion = "driver_version";
        public static readonly string XmlBusType = "bus_type";
        public static readonly string XmlPciLocationInfo = "pci_location_info";
        public static readonly string XmlPciBusNumber = "pci_bus_number";
        public static readonly string XmlPciDeviceNumber = "pci_device_number";
        public static readonly string XmlPciFunctionNumber = "pci_function_number";
        /// <summary>
        /// The count name differs from the list name by its "number_of_" prefix; the same pattern
        /// appears for digital filters, where the list name also gains a "_ps" suffix.
        /// </summary>
        public static readonly string XmlNumberOfTtlVoltageLevels = "number_of_ttl_voltage_levels";
        public static readonly string XmlTtlVoltageLevels = "ttl_voltage_levels";
        public static readonly string XmlVoltageLevel = "voltage_level";
        /// <summary>
        /// The current-level name is separate from the list of levels and from the single level
        /// entry name, so all three strings must stay distinct.
        /// </summary>
        public static readonly string XmlCurrentTtlVoltageLevel = "current_ttl_voltage_level";
        public static readonly string XmlIsInstalledRemote = "is_installed_remote";
        public static readonly string XmlIpAddress = "ip_address";
        public static readonly string XmlModules = "modules";
        public static readonly string XmlModule = "module";
        public static readonly string XmlModuleType = "module_type";
        public static readonly string XmlClockType = "clock_type";
        /// <summary>
        /// The field name has a Clock prefix but the string is just "base_frequency_hz", while the
        /// PWM base frequency string keeps its "pwm_" prefix; the field name does not predict the
        /// stored text.
        /// </summary>
        public static readonly string XmlClockBaseFrequencyHz = "base_frequency_hz";
        /// <summary>
        /// "clock_minimum_divider" here and "minimum_divider" further down are different strings,
        /// so these two fields are not interchangeable.
        /// </summary>
        public static readonly string XmlClockMinimumDivider = "clock_minimum_divider";
        public static readonly string XmlMaximumFrequencyHz = "maximum_frequency_hz";
        public static readonly string XmlMaximumSampleFrequencies = "maximum_sample_frequencies";
        public static readonly string XmlMaximumSampleFrequency = "maximum_sample_frequency";
        public static readonly string XmlInternalDataBufferSizeValues = "internal_data_buffer_size_values";
        public static readonly string XmlIsIrqSource = "is_irq_source";
        public static readonly string XmlPortWidthBit = "port_width_bit";
        public static readonly string XmlIsTtl = "is_ttl";
        public static readonly string XmlIsIsolated = "is_isolated";
        public static readonly string XmlNumberOfDigitalFilters = "number_of_digital_filters";
        public static readonly string XmlDigitalFiltersPs = "digital_filters_ps";
        public static readonly string XmlFilterValue = "filter_value";
        /// <summary>
        /// The "_ps" suffix is part of the stored text for the current filter value and the filter
        /// list, but not for the single filter entry name.
        /// </summary>
        public static readonly string XmlCurrentFilterValuePs = "current_filter_value_ps";
        public static readonly string XmlInterrupt = "interrupt";
        public static readonly string XmlBitChange = "bit_change";
        public static readonly string XmlBitPatternCompare = "bit_pattern_compare";
        public static readonly string XmlPortStatusError = "port_status_error";
        public static readonly string XmlFaultRecovery = "fault_recovery";
        public static readonly string XmlExternalIrq = "external_irq";
        public static readonly string XmlNumberOfChannels = "number_of_channels";
        public static readonly string XmlSharedDataRate = "shared_data_rate";
        public static readonly string XmlRangeInfoPerChannel = "range_info_per_channel";
        public static readonly string XmlRanges = "ranges";
        public static readonly string XmlRange = "range";
        public static readonly string XmlPhysicalUnit = "physical_unit";
        public static readonly string XmlRangePhysical = "range_physical";
        public static readonly string XmlRangeDigital = "range_digital";
        public static readonly string XmlCounterType = "counter_type";
        public static readonly string XmlCounterWidthBit = "counter_width_bit";
        public static readonly string XmlCounterClockSources = "counter_clock_sources";
        public static readonly string XmlCounterClockSource = "counter_clock_source";
        public static readonly string XmlHardwareTriggerInfo = "hardware_trigger_info";
        public static readonly string XmlTriggerStartSource = "trigger_start_source";
        public static readonly string XmlTriggerStopSource = "trigger_stop_source";
        public static readonly string XmlChannelListPerTrigger = "channel_list_per_trigger";
        public static readonly string XmlSpeedBitsPerSecond = "speed_bits_per_second";
        public static readonly string XmlSupports7BitAddresses = "supports_7bit_addresses";
        public static readonly string XmlSupports10BitAddresses = "supports_10bit_addresses";
        public static readonly string XmlPwmBaseFrequencyHz = "pwm_base_frequency_hz";
        public static readonly string XmlMinimumDivider = "minimum_divider";

        /// <summary>
        /// Unlike its neighbours, this field holds a version value rather than a name; under plain
        /// string equality only the exact text "1.0" matches it, so "1.00" or "1" would not.
        /// </summary>
        public static readonly string SupportedFileVersion = "1.0";
        public static readonly string XmlCynotecCalibration = "cynotec_calibration";

        /// <summary>
        /// "general" and "serial_no" in this block are distinct from "general_info" and
        /// "serial_number" above; use the field whose text matches the document being written or
        /// read.
        /// </summary>
        public static readonly string XmlGeneral = "general";
        public static readonly string XmlAppName = "app_name";
        public static readonly string XmlConfiguration = "configuration";
        public static readonly string XmlSampleFrequencyHz = "sample_frequency_hz";
        public static readonly string XmlNumberOfFrames = "number_of_frames";
        public static readonly string XmlSerialNo = "serial_no";
        public static readonly string XmlCalibrationId = "calibration_id";
        public static readonly string XmlCalibrationValues = "calibration_values";
        public static readonly string XmlChannel = "channel";
        /// <summary>
        /// The nominal and actual names come in numbered pairs, 1 and 2; the string puts an
        /// underscore before the digit, while the field name attaches it directly.
        /// </summary>
        public static readonly string XmlNominal1 = "nominal_1";
        public static readonly string XmlActual1 = "actual_1";
        public static readonly string XmlNominal2 = "nominal_2";
        public static readonly string XmlActual2 = "actual_2";
    }
}
