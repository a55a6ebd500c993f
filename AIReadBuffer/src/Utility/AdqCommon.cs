using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace AIReadBuffer.Utility
{
    /// <summary>
    /// General ADQ related values and methods
    /// </summary>
    public static class AdqCommon
    {
        /// <summary>'Device not open' error value</summary>
        public static uint NotOpen = 0x40000005;

        /// <summary>Default number of frames</summary>
        public static uint DefaultNumberOfFrames = 50;

        /// <summary>
        /// Sixteen entries. Nothing here wraps the index, so callers must keep channel indexes
        /// below the array length.
        /// </summary>
        public static Color[] ChannelColors = {
            Color.SkyBlue,
            Color.LimeGreen,
            Color.MediumOrchid,
            Color.LightCoral,
            Color.SteelBlue,
            Color.YellowGreen,
            Color.Turquoise,
            Color.HotPink,
            Color.Khaki,
            Color.Tan,
            Color.DarkSeaGreen,
            Color.CornflowerBlue,
            Color.Plum,
            Color.CadetBlue,
            Color.PeachPuff,
            Color.LightSalmon
        };


        /// <summary>
        /// Nine entries. As with the colours, callers must keep their index within the array.
        /// </summary>
        public static MarkerStyle[] MarkerStyles =
        {
            MarkerStyle.Circle,
            MarkerStyle.Cross,
            MarkerStyle.Diamond,
            MarkerStyle.Square,
            MarkerStyle.Star10,
            MarkerStyle.Star4,
            MarkerStyle.Star5,
            MarkerStyle.Star6,
            MarkerStyle.Triangle
        };


        /// <summary>
        /// Gets the name of the physical unit
        /// </summary>
        /// <remarks>
        /// Only supports 'known' physical units - returns a default description if physical unit is unknown
        /// </remarks>
        /// <returns> Name of the physical unit </returns>
        /// <param name="physicalUnit"> The physical unit </param>
        public static string GetPhysicalUnitName(uint physicalUnit)
        {
            return GetDictionaryValue(_physicalUnitNames, physicalUnit);
        }


        /// <summary>
        /// Gets the unit symbol of the physical unit
        /// </summary>
        /// <remarks>
        /// Only supports 'known' physical units - returns a default if physical unit is unknown
        /// </remarks>
        /// <returns> Unit symbol </returns>
        /// <param name="physicalUnit"> The physical unit </param>
        public static string GetPhysicalUnitSymbol(uint physicalUnit)
        {
            return GetDictionaryValue(_physicalUnitSymbols, physicalUnit);
        }


        /// <summary>
        /// An unknown key comes back as its 8-digit hex code, so the result is never null. For
        /// example, 0x000A0003 gives "0x000A0003".
        /// </summary>
        private static string GetDictionaryValue(IDictionary<uint, string> dictionary, uint key)
        {
            bool found = dictionary.TryGetValue(key, out string text);
            if (!found)
            {
                text = $"0x{key:X8}";
            }
            return text;
        }


        /// <summary>
        /// Both dictionaries use these codes. Add a new unit to both, or its name and symbol fall
        /// back to different forms.
        /// </summary>
        private const uint _unitVolt = 0x000A0000;
        private const uint _unitAmpere = 0x000A0001;
        private const uint _unitOhm = 0x000A0002;

        private static readonly Dictionary<uint, string> _physicalUnitNames = new Dictionary<uint, string>
        {
            {_unitVolt, "Volt"},
            {_unitAmpere, "Ampere"},
            {_unitOhm, "Ohm"}
        };

        private static readonly Dictionary<uint, string> _physicalUnitSymbols = new Dictionary<uint, string>
        {
            {_unitVolt, "V"},
            {_unitAmpere, "A"},
            {_unitOhm, "Ω"}
        };


        /// <summary>
        /// Gets the model name of a board name
        /// </summary>
        /// <returns> Short model name </returns>
        /// <param name="boardName"> Full name of the board </param>
        public static string GetModelName(string boardName)
        {
            // Takes the text from "ADQ" up to the next space, or to the end. For example, "XY
            // ADQ16 card" gives "ADQ16". Without "ADQ" it takes the text from the start, and an
            // empty name gives an empty result.
            int startIndex = boardName.IndexOf("ADQ");
            if (startIndex < 0) startIndex = 0;

            int spaceIndex = boardName.IndexOf(" ", startIndex);
            if (spaceIndex < 0)
            {
                spaceIndex = boardName.Length;
            }
            return boardName.Substring(startIndex, spaceIndex - startIndex);
        }


        /// <summary>
        /// Returns formatted string for the specified frequency
        /// </summary>
        /// <returns>A string in the form of "#.######UNIT", where UNIT is either Hz, kHz or MHz</returns>
        /// <param name="frequency">The frequency in Hz</param>
        public static string FormatFrequency(double frequency)
        {
            string s;
            // Formatting uses the current culture. For example, 2500000 gives "2.5MHz" and 1500
            // gives "1.5kHz". Negative values fall through to the Hz branch.
            if (frequency >= 1000000.0)
            {
                s = $"{frequency / 1000000.0:0.######}MHz";
            }
            else if (frequency >= 1000.0)
            {
                s = $"{frequency / 1000.0:0.######}kHz";
            }
            else
            {
                s = $"{frequency:0.########}Hz";
            }
            return s;
        }


        /// <summary>
        /// Returns a formatted string with time to wait. 
        /// </summary>
        /// <returns>string</returns>
        /// <param name="seconds">time to wait in seconds</param>
        public static string FormatTimeToWait(double seconds)
        {
            string s = string.Empty;
            try
            {
                // Example: 3661.5 gives "1 h 1 min 1 sec 500 ms". Parts of zero are left out, and
                // zero or negative input yields an empty string.
                TimeSpan ts = TimeSpan.FromSeconds(seconds);
                s = (ts.Days >= 1 ? ts.Days + " d " : "") +
                    (ts.Hours >= 1 ? ts.Hours + " h " : "") +
                    (ts.Minutes >= 1 ? ts.Minutes + " min " : "") +
                    (ts.Seconds >= 1 ? ts.Seconds + " sec " : "") +
                    (ts.Milliseconds >= 1 ? ts.Milliseconds + " ms" : "");
                // Positive times that round to no whole millisecond would otherwise show as empty,
                // for example 0.0004 s.
                if (s == string.Empty && seconds > 0.0)
                {
                    s = "< 1ms";
                }
            }
            catch (OverflowException)
            {
                // Just ignore
            }
            return s;
        }


        private const double _oneMicrosecond = 1e-6;
        private const double _oneMillisecond = 1e-3;
        private const double _oneSecond = 1;
        private const double _oneMinute = 60;
        private const double _oneHour = 3600;


        /// <summary>
        /// Returns formatted string for the specified sample time
        /// </summary>
        /// <returns>A string with time value with a suitable number of decimals</returns>
        /// <param name="seconds">The time </param>
        public static string FormatSampleTime(double seconds)
        {
            // Zero is returned without any unit.
            if (seconds == 0.0) return "0";

            string s;
            if (seconds < _oneMicrosecond)
            {
                // Nanoseconds show no decimals and use the current culture, unlike the invariant
                // branches below. For example, 2.5e-7 gives "250ns".
                s = $"{seconds * 1e9:0##}ns";
            }
            else if (seconds < _oneMillisecond)
            {
                s = string.Format(CultureInfo.InvariantCulture, "{0:0.#######}µs", seconds * 1e6);
            }
            else if (seconds < _oneSecond)
            {
                s = string.Format(CultureInfo.InvariantCulture, "{0:0.#######}ms", seconds * 1e3);
            }
            else if (seconds < _oneMinute)
            {
                s = string.Format(CultureInfo.InvariantCulture, "{0:0.#######}s", seconds);
            }
            else if (seconds < _oneHour)
            {
                // Example: 125.5 s gives m = 2 and sec = 5.5, shown as "2:5.5000000m".
                int m = (int)(seconds / _oneMinute);
                double sec = seconds % _oneMinute;
                s = string.Format(CultureInfo.InvariantCulture, "{0}:{1:0.0000000}m", m, sec);
            }
            else
            {
                // Example: 3725 s gives h = 1, m = 2 and sec = 5, shown as "1:2:5.0000000h".
                int h = (int)(seconds / _oneHour);
                int m = (int)((seconds % _oneHour) / _oneMinute);
                double sec = seconds % _oneMinute;
                s = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2:0.0000000}h", h, m, sec);
            }

            return s;
        }


        /// <summary>
        /// Returns formatted string for the specified physical value between -2^31  and 2^31. The number of decimals are adapted to 
        /// the higher value.
        /// </summary>
        /// <returns>string</returns>
        /// <param name="physicalValue">A physical value</param>
        public static string FormatPhysicalValue(double physicalValue)
        {
            // Keeps at most two decimals. For example, 0.0123456 gives "12.35m".
            return FormatPhysicalValue("{0:0.##}", physicalValue);
        }


        /// <summary>
        /// Returns a formatted string with a physical value with a SI-prefix suffix
        /// </summary>
        /// <returns>The physical value formatted as a string</returns>
        /// <param name="formatString">Rounding format specification</param>
        /// <param name="physicalValue">A physical value</param>
        public static string FormatPhysicalValue(string formatString, double physicalValue)
        {
            string s;
            // The prefix is chosen from the magnitude, so a negative value gets the same prefix as
            // its positive counterpart. For example, -0.0025 gives "-2.5m". Values of 1 or more
            // get no prefix, not even k or M.
            double absValue = Math.Abs(physicalValue);
            if (absValue == 0.0)
            {
                s = "0";
            }
            else if (absValue < _oneMicrosecond)
            {
                s = string.Format(formatString, physicalValue * 1e9) + "n";
            }
            else if (absValue < _oneMillisecond)
            {
                s = string.Format(formatString, physicalValue * 1e6) + "µ";
            }
            else if (absValue < 1.0)
            {
                s = string.Format(formatString, physicalValue * 1.0e3) + "m";
            }
            else
            {
                s = string.Format(formatString, physicalValue);
            }

            return s;
        }

        public static void SetDoubleBuffered(Control control)
        {
            // Control.DoubleBuffered is protected, so it can only be set from outside through
            // non-public reflection binding.
            typeof(Control).InvokeMember("DoubleBuffered", BindingFlags.SetProperty |
                BindingFlags.Instance | BindingFlags.NonPublic, null, control,
                new object[] { true });
        }
    }
}
