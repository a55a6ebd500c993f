/*
 * Converts raw ADC codes of one input range into physical values along a straight line through the
 * range's digital and physical end points, and builds a display label for the range. The
 * constructor fixes the slope and offset once, and DigitalToPhysical applies them to each raw
 * value.
 */
using AIReadContinuous.Utility;
using System.Text;

namespace AIReadContinuous.ALLDAQ
{
    public class AnalogRange
    {
        private readonly double _offset;

        public uint RangeIndex { get; private set; }
        public string RangeText { get; private set; }
        public string UnitSymbol { get; private set; }
        public string UnitName { get; private set; }

        public AnalogRange(uint rangeIndex, uint physicalUnit, uint digitalMin, uint digitalMax, double physicalMin, double physicalMax)
        {
            RangeIndex = rangeIndex;
            // E.g. -10 to 10 over codes 0 to 65535 gives 20/65535, about 0.000305 per code, and an
            // offset of -10, so code 32768 maps to about 0.00015.
            PhysicalResolution = (physicalMax - physicalMin) / (digitalMax - digitalMin);
            _offset = physicalMin - digitalMin * PhysicalResolution;

            UnitSymbol = AdqCommon.GetPhysicalUnitSymbol(physicalUnit);
            UnitName = AdqCommon.GetPhysicalUnitName(physicalUnit);

            InitRangeText(physicalMin, physicalMax);
        }

        public double PhysicalResolution { get; }

        /// <summary>
        /// Evaluates a given digital frame given the range supplied in the constructor
        /// </summary>
        /// <param name="digitalValue">Digital value to be converted</param>
        /// <returns>The physical value converted according to the range information</returns>
        public double DigitalToPhysical(uint digitalValue)
        {
            return digitalValue * PhysicalResolution + _offset;
        }

        /// <summary>
        /// The label is the index, then the minimum and maximum each followed by the unit symbol,
        /// joined by three dots.
        /// </summary>
        private void InitRangeText(double physicalMin, double physicalMax)
        {
            var sb = new StringBuilder();
            sb.Append(RangeIndex);
            sb.Append(": ");
            sb.Append(AdqCommon.FormatPhysicalValue(physicalMin));
            sb.Append(UnitSymbol);
            sb.Append("...");
            sb.Append(AdqCommon.FormatPhysicalValue(physicalMax));
            sb.Append(UnitSymbol);
            RangeText = sb.ToString();
        }
    }
}
