// Stand-in for a Siglent SDM3065X digital multimeter on USB, part of the VISA stand-in. It is
// wired in series with the calibration fixture (stubs/ALLDAQ_DLL/Simulation/I2CCards.cs): it
// measures the fixture's return current, and as voltage the drop of that current over the shunt.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using ALLDAQ_DLL.Simulation;

namespace NationalInstruments.VisaNS
{
    internal class SimMultimeter
    {
        public const string SerialNumber = "SDM36FAD1R0001";
        public const string ResourceName = "USB0::0xF4EC::0x1208::" + SerialNumber + "::INSTR";
        public const string ModelName = "SDM3065X";
        private const string Overload = "+9.90000000E+37\n";

        // A measurement query, its function and an optional range such as "2A", "200mA" or "AUTO".
        private static readonly Regex Measure = new Regex(@"^MEAS:(CURR|VOLT):DC\?(?:\s+(\S+))?$");
        private static readonly Regex Range = new Regex(@"^(\d+(?:\.\d*)?)(U|M|K)?(A|V)?$");

        /// <summary>The answer to a command, or null when it leaves nothing to read.</summary>
        public string Answer(string command)
        {
            string cmd = command.Trim().ToUpperInvariant();
            if (cmd == "*IDN?")
                return "Siglent Technologies," + ModelName + "," + SerialNumber + ",1.01.01.25\n";

            Match m = Measure.Match(cmd);
            if (!m.Success)
                return null;

            double value = m.Groups[1].Value == "CURR"
                ? SimFixture.ReturnCurrent()
                : SimFixture.ReturnCurrent() * SimFixture.ShuntResistance;
            if (!m.Groups[2].Success || m.Groups[2].Value == "AUTO")
                return Format(value);

            Match r = Range.Match(m.Groups[2].Value);
            if (!r.Success)
                return null;
            double range = double.Parse(r.Groups[1].Value, CultureInfo.InvariantCulture)
                * (r.Groups[2].Value == "U" ? 1e-6 : r.Groups[2].Value == "M" ? 1e-3 : r.Groups[2].Value == "K" ? 1e3 : 1.0);
            return Math.Abs(value) > range ? Overload : Format(value);
        }

        /// <summary>Formats like the instrument, e.g. "+2.00123456E-01\n".</summary>
        private static string Format(double value) =>
            value.ToString("+0.00000000E+00;-0.00000000E+00", CultureInfo.InvariantCulture) + "\n";
    }
}
