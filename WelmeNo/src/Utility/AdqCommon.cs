/*
 * Converts raw driver codes and numbers into text for the user interface. Module, unit, clock,
 * counter, bus and adjustment IDs go through small lookup tables. Every table lookup passes
 * through GetDictionaryValue, so an unknown code shows as eight-digit hex instead of throwing.
 * Range and value formatting runs from FormatRangeWithUnit or GetRangeShortText to FormatRange and
 * then FormatDoubleValue, which hands each number to NormalizedPhysicalValue to pick a prefix such
 * as m or k before formatting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static System.Globalization.CultureInfo;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Utility
{
    public static class AdqCommon
    {
        public static readonly string AppTitle = "CYNOTEC-Manager";
        public static readonly uint Ok = 0;
        public static readonly uint NotOpen = 2147483653; // NO_CONNECTION
        public static readonly uint InvalidIndex = 4294967295; // -1
        public static readonly string TimeFormat = "HH:mm:ss.fff";
        /// <summary>
        /// Three-section custom formats in the order positive;negative;zero. Positives get an
        /// explicit plus, negatives a minus, and an exact zero prints as a bare "0"; e.g. 0.5 with
        /// PhysicalNumberFormat gives "+0.50000000".
        /// </summary>
        public static readonly string PhysicalNumberFormat = "{0:+0.00000000;-0.00000000;0}";
        public static readonly string DigitalNumberFormat = "{0:+0;-0;0}";
        public static readonly string PercentFormat = "{0:+0.000;-0.000;0}";
        public static readonly int IndentChars = 2;

        /// <summary>
        /// Returned by GetAdjustment for any ID that is neither the factory ID nor a user
        /// adjustment ID.
        /// </summary>
        public static readonly KeyValuePair<uint, string> AdjustmentUnknown = new(0, "Unknown");
        public static readonly KeyValuePair<uint, string> FactoryAdjustment = new(458752, "Factory");
        public static readonly KeyValuePair<uint, string>[] UserAdjustments =
        {
            new (458753, "User 1"),
            new (458754, "User 2"),
            new (458755, "User 3"),
            new (458756, "User 4"),
            new (458757, "User 5"),
            new (458758, "User 6"),
            new (458759, "User 7"),
            new (458760, "User 8"),
        };

        public static readonly KeyValuePair<AdjustmentMethod, string>[] AdjustmentMethods =
        {
            new (AdjustmentMethod.TwoPoints, "Upper and Lower Values"),
            new (AdjustmentMethod.UpperOffset, "Upper Value Offset"),
            new (AdjustmentMethod.LowerOffset, "Lower Value Offset"),
        };

        /// <summary>
        /// Keys are the module IDs cast to uint, matching the uint parameter of GetModuleTypeName.
        /// This table and the short-name table list the same eleven modules.
        /// </summary>
        private static readonly Dictionary<uint, string> _moduleTypeNames =
            new()
            {
                { (uint)ADQModuleID.DIO, "Digital In/Out" },
                { (uint)ADQModuleID.DO, "Digital output" },
                { (uint)ADQModuleID.DI, "Digital input" },
                { (uint)ADQModuleID.CNTR, "Counter" },
                { (uint)ADQModuleID.IRQ, "External IRQ" },
                { (uint)ADQModuleID.AI, "Analog input" },
                { (uint)ADQModuleID.AO, "Analog output" },
                { (uint)ADQModuleID.I2C, "I2C" },
                { (uint)ADQModuleID.PWM, "PWM" },
                { (uint)ADQModuleID.FIN, "Frequency input" },
                { (uint)ADQModuleID.I2SO, "I2S output" },
            };

        /// <summary>
        /// Prefixes a log line with the local time in TimeFormat, e.g. "[14:03:07.250] Board
        /// opened".
        /// </summary>
        public static string FormatLogText(string txt)
        {
            return "[" + DateTime.Now.ToString(TimeFormat) + "] " + txt;
        }

        public static string GetModuleTypeName(uint moduleType)
        {
            return GetDictionaryValue(_moduleTypeNames, moduleType);
        }

        private static readonly Dictionary<uint, string> _moduleTypeShortNames =
            new()
            {
                { (uint)ADQModuleID.DIO, "DIO" },
                { (uint)ADQModuleID.DO, "DO" },
                { (uint)ADQModuleID.DI, "DI" },
                { (uint)ADQModuleID.CNTR, "CNTR" },
                { (uint)ADQModuleID.IRQ, "EXTIRQ" },
                { (uint)ADQModuleID.AI, "AI" },
                { (uint)ADQModuleID.AO, "AO" },
                { (uint)ADQModuleID.I2C, "I2C" },
                { (uint)ADQModuleID.PWM, "PWM" },
                { (uint)ADQModuleID.FIN, "FIN" },
                { (uint)ADQModuleID.I2SO, "I2SO" },
            };

        public static string GetModuleTypeShortName(this uint moduleType)
        {
            return GetDictionaryValue(_moduleTypeShortNames, moduleType);
        }

        /// <summary>
        /// Shares its keys with _physicalUnitSymbols. A unit added to one table but not the other
        /// shows as a name in one place and as hex text in the other.
        /// </summary>
        private static readonly Dictionary<uint, string> _physicalUnitNames =
            new()
            {
                { 655360, "Volt" },
                { 655361, "Ampere" },
                { 655362, "Ohm" },
            };

        public static string GetPhysicalUnitName(uint physicalUnit)
        {
            return GetDictionaryValue(_physicalUnitNames, physicalUnit);
        }

        private static readonly Dictionary<uint, string> _physicalUnitSymbols =
            new()
            {
                { 655360, "V" },
                { 655361, "A" },
                { 655362, "Ω" },
            };

        public static string GetUnitSymbol(uint physicalUnit)
        {
            return GetDictionaryValue(_physicalUnitSymbols, physicalUnit);
        }

        private static readonly Dictionary<uint, string> _clockTypeNames =
            new()
            {
                { 524289, "Software" },
                { 524290, "Hardware" },
                { 524288, "None" },
            };

        public static string GetClockTypeName(uint clockType)
        {
            return GetDictionaryValue(_clockTypeNames, clockType);
        }

        private static readonly Dictionary<uint, string> _counterTypeNames =
            new()
            {
                { 589824, "8254" },
                { 589825, "Count down 32 Bit" },
            };

        /// <summary>
        /// GetClockSourceItems uses each key as a bit mask rather than as a single code.
        /// </summary>
        private static readonly Dictionary<uint, string> _counterClockSourceNames =
            new()
            {
                { 327681, "External" },
                { 327682, "Internal 10 MHz" },
                { 327684, "Internal 66 MHz" },
            };

        public static string GetCounterTypeName(uint counterType)
        {
            return GetDictionaryValue(_counterTypeNames, counterType);
        }

        private static readonly Dictionary<uint, string> _busTypeNames =
            new()
            {
                { 720896, "PCI" },
                { 720897, "USB" },
            };

        public static string GetBusTypeName(this uint busType)
        {
            return GetDictionaryValue(_busTypeNames, busType);
        }

        /// <summary>
        /// Has entries only for the first four user adjustment IDs. For the IDs of User 5 to User
        /// 8, GetUserAdjustmentConstantName therefore returns the 0x hex form.
        /// </summary>
        private static readonly Dictionary<uint, string> _userAdjustmentConstantNames =
            new()
            {
                { 458753, "ADQ_CALIBRATION_USER_1" },
                { 458754, "ADQ_CALIBRATION_USER_2" },
                { 458755, "ADQ_CALIBRATION_USER_3" },
                { 458756, "ADQ_CALIBRATION_USER_4" },
            };

        public static string GetUserAdjustmentConstantName(uint userAdjustmentId)
        {
            return GetDictionaryValue(_userAdjustmentConstantNames, userAdjustmentId);
        }

        /// <summary>
        /// Checks the factory ID first, then walks the eight user entries in order. A miss returns
        /// AdjustmentUnknown, whose key is 0, so the caller gets back 0 rather than the ID it
        /// passed in.
        /// </summary>
        public static KeyValuePair<uint, string> GetAdjustment(uint adjustmentId)
        {
            if (adjustmentId == FactoryAdjustment.Key)
            {
                return FactoryAdjustment;
            }

            foreach (KeyValuePair<uint, string> adjustment in UserAdjustments)
            {
                if (adjustment.Key == adjustmentId)
                {
                    return adjustment;
                }
            }

            return AdjustmentUnknown;
        }

        /// <summary>
        /// Keeps each clock source whose bits are all set in clockSources. A mask of zero yields an
        /// empty dictionary, and a mask with every bit set yields all three sources. Each call
        /// returns a new dictionary.
        /// </summary>
        public static Dictionary<uint, string> GetClockSourceItems(uint clockSources)
        {
            Dictionary<uint, string> clockSourceItems = new ();
            foreach (KeyValuePair<uint, string> clockSource in _counterClockSourceNames)
            {
                if ((clockSources & clockSource.Key) == clockSource.Key)
                {
                    clockSourceItems.Add(clockSource.Key, clockSource.Value);
                }
            }

            return clockSourceItems;
        }

        /// <summary>
        /// An unknown key becomes "0x" plus eight uppercase hex digits, e.g. key 255 gives
        /// "0x000000FF". Callers therefore never get null or an exception for a missing key.
        /// </summary>
        private static string GetDictionaryValue(IDictionary<uint, string> dictionary, uint key)
        {
            if (!dictionary.TryGetValue(key, out string? value))
            {
                value = $"0x{key:X8}";
            }

            return value;
        }

        /// <summary>
        /// Formats with the current culture, so the decimal separator follows the user's settings.
        /// </summary>
        public static string GetTTLVoltageLevelText(this uint voltageLevel, string voltageUnit)
        {
            return GetTTLVoltageLevelText(CurrentCulture, voltageLevel, voltageUnit);
        }

        /// <summary>
        /// Level 2 gives 5.0 and level 1 gives 3.3, each followed by the unit, e.g. "3,3V" under a
        /// culture that uses a decimal comma. Level 0 gives "N/A", and any other level gives a hex
        /// message that does not use cultureInfo.
        /// </summary>
        public static string GetTTLVoltageLevelText(CultureInfo cultureInfo, uint voltageLevel, string voltageUnit)
        {
            string retval;
            if (voltageLevel == 2)
            {
                retval = string.Format(cultureInfo, "{0:0.0}{1}", 5.0, voltageUnit);
            }
            else if (voltageLevel == 1)
            {
                retval = string.Format(cultureInfo, "{0:0.0}{1}", 3.3, voltageUnit);
            }
            else if (voltageLevel == 0)
            {
                retval = "N/A";
            }
            else
            {
                retval = string.Format("Unknown voltage level 0x{0:X8}", voltageLevel);
            }

            return retval;
        }

        /// <summary>
        /// Gets the device model name.
        /// </summary>
        /// <param name="boardName">e.g. RS232 12-bit 1 MHz PCI Express card with 10.0 MS memory [ADQ1417]</param>
        /// <returns>e.g. ADQ1417</returns>
        public static string GetModelName(string boardName)
        {
            // Starts at the first "ADQ", or at index 0 when there is none, and stops at the next
            // space or at the end of the text. For example, "Card ADQ1417 rev B" gives "ADQ1417",
            // "Plain card" gives "Plain", and an empty string gives an empty string.
            int startIndex = boardName.IndexOf("ADQ");

            if (startIndex < 0)
            {
                startIndex = 0;
            }

            int lastSpaceIndex = boardName.IndexOf(" ", startIndex);
            if (lastSpaceIndex < 0)
            {
                lastSpaceIndex = boardName.Length;
            }

            return boardName.Substring(startIndex, lastSpaceIndex - startIndex);
        }

        public static string GetYesNoText(this bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// An unknown unit code falls back to hex text, which is then used as the unit suffix. For
        /// example, -10 and 10 with the Volt code give "-10V...10V".
        /// </summary>
        public static string FormatRangeWithUnit(double physicalMin, double physicalMax, uint rangeUnit)
        {
            string unitSymbol = GetUnitSymbol(rangeUnit);
            return FormatRange(physicalMin, physicalMax, unitSymbol);
        }

        private static string FormatRange(double physicalMin, double physicalMax, string unitSymbol)
        {
            string minText = FormatDoubleValue(physicalMin, unitSymbol);
            string maxText = FormatDoubleValue(physicalMax, unitSymbol);
            return minText + "..." + maxText;
        }

        public static string GetRangeShortText(double physicalMin, double physicalMax, string unitSymbol)
        {
            string valueText;

            // A range that straddles zero prints as ±value when the negative end is larger than
            // the positive end, but by no more than one percent. For -10.24 and 10.235, 10.24
            // minus 0.1024 is 10.1376, which is not above 10.235, so the result is "±10.24V". An
            // exactly symmetric -10 to 10 fails the first test and prints as "-10V...10V".
            if (physicalMin < 0.0 && physicalMax > 0.0)
            {
                double absMin = Math.Abs(physicalMin);

                double percent1 = absMin / 100.0;

                if (absMin > physicalMax && (absMin - percent1) <= physicalMax)
                {
                    valueText = "±" + FormatDoubleValue(absMin, unitSymbol);
                }
                else
                {
                    valueText = FormatRange(physicalMin, physicalMax, unitSymbol);
                }
            }
            else if (physicalMin == 0.0)
            {
                // A range that starts at zero rounds its top to 4, 3 or 2 decimals depending on
                // its size. For example, 0.0499 is below 0.1, so it rounds to 0.05 and prints as
                // "0...50mV".
                int rounding;

                if (physicalMax < 0.01)
                {
                    rounding = 4;
                }
                else if (physicalMax < 0.1)
                {
                    rounding = 3;
                }
                else
                {
                    rounding = 2;
                }

                double roundedMax = Math.Round(physicalMax, rounding);
                valueText = "0..." + FormatDoubleValue(roundedMax, unitSymbol);
            }
            else
            {
                // Every other range prints both ends, including ranges that are wholly positive,
                // wholly negative, or end at zero from below.
                valueText = FormatRange(physicalMin, physicalMax, unitSymbol);
            }

            return valueText;
        }

        /// <summary>
        /// Shows up to six decimals and drops trailing zeros, after the value has been scaled to a
        /// prefix.
        /// </summary>
        public static string FormatDoubleValue(CultureInfo cultureInfo, double value, string unitSymbol)
        {
            return FormatDoubleValue(cultureInfo, "{0:0.######}", value, unitSymbol);
        }

        public static string FormatDoubleValue(this double value, string unitSymbol)
        {
            return FormatDoubleValue(CurrentCulture, "{0:0.######}", value, unitSymbol);
        }

        /// <summary>
        /// Scales the value first, then appends the prefix and unit. For example, 0.0025 with "A"
        /// becomes 2.5 and "mA", printed as "2.5mA".
        /// </summary>
        public static string FormatDoubleValue(CultureInfo cultureInfo, string formatStr, double value, string unitText)
        {
            NormalizedPhysicalValue normalizedValue = new (value, unitText);
            return string.Format(cultureInfo, formatStr, normalizedValue.Value) + normalizedValue.PhysicalUnit;
        }

        /// <summary>
        /// Uses the current culture, because no format provider is passed.
        /// </summary>
        public static string FormatPhysicalValue(double physical)
        {
            return string.Format(PhysicalNumberFormat, physical);
        }

        /// <summary>
        /// Gives the digital deviation as a percent of the digital range, e.g. -3 of 4096 is
        /// -0.0732..., printed as "-0.073". Because the math is done in double, a range of 0 gives
        /// infinity or NaN text instead of throwing.
        /// </summary>
        public static string FormatDeviationPercent(int deviationDigital, uint digitalRange)
        {
            double deviationPercent = (deviationDigital * 100.0) / digitalRange;
            return string.Format(PercentFormat, deviationPercent);
        }

        public static string FormatUshortToHex(this ushort value)
        {
            return string.Format("0x{0:X4}", value);
        }

        public static string FormatUintToHex(this uint value)
        {
            return string.Format("0x{0:X8}", value);
        }

        public static string FormatVersion(this uint version)
        {
            return string.Format("{0}.{1}.{2}.{3}", (version >> 24) & 0xFF,
                                                    (version >> 16) & 0xFF,
                                                    (version >> 8) & 0xFF,
                                                    version & 0xFF);
        }

        /// <summary>
        /// Counts right shifts until the value reaches zero, which gives its bit length: 4095 gives
        /// 12, 4096 gives 13 and 0 gives 0.
        /// </summary>
        public static uint GetResolutionBits(uint digitalRange)
        {
            uint bits = 0;

            long range = digitalRange;

            while (range > 0)
            {
                range >>= 1;
                ++bits;
            }

            return bits;
        }
    }

    /// <summary>
    /// Computes a scaled number and a unit with an SI prefix once, in the constructor, for
    /// FormatDoubleValue to print.
    /// </summary>
    internal class NormalizedPhysicalValue
    {
        internal NormalizedPhysicalValue(double value, string unitSymbol)
        {
            NormalizeValue(value, unitSymbol);
        }

        internal double Value { get; private set; }

        internal string PhysicalUnit { get; private set; }

        private void NormalizeValue(double value, string unitSymbol)
        {
            string prefix = "";
            double normValue;

            double absValue = Math.Abs(value);

            // Small limits are tested rising and large ones falling, so the first match leaves a
            // number from 1 to under 1000 for magnitudes from 1E-12 to under 1E12; e.g. 0.5
            // becomes 500 with "m". Beyond those ends the number can drop below 1 or exceed 1000.
            // Zero and NaN keep no prefix.
            if (absValue == 0)
            {
                normValue = value;
            }
            else if (absValue < 0.000_000_001)   // smaller than 1E-9
            {
                normValue = value * 1_000_000_000_000.0;   // pico
                prefix = "p";
            }
            else if (absValue < 0.000_001)   // smaller than 1E-6
            {
                normValue = value * 1_000_000_000.0;   // nano - micro
                prefix = "n";
            }
            else if (absValue < 0.001)   // smaller than 1E-3
            {
                normValue = value * 1_000_000.0;   // micro - milli
                prefix = "µ";
            }
            else if (absValue < 1)
            {
                normValue = value * 1000.0;   // milli - none
                prefix = "m";
            }
            else if (absValue >= 1_000_000_000)   // 1E9 and bigger
            {
                normValue = value / 1000000000.0;   // giga
                prefix = "G";
            }
            else if (absValue >= 1_000_000)   // 1E6 and bigger
            {
                normValue = value / 1000000.0;   // mega
                prefix = "M";
            }
            else if (absValue >= 1000)   // 1E3 and bigger
            {
                normValue = value / 1000.0;   // kilo
                prefix = "k";
            }
            else
            {
                normValue = value;
            }

            Value = normValue;
            PhysicalUnit = prefix + unitSymbol;
        }
    }
}
