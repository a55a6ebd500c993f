using AIReadBuffer.Utility;
using System.Text;

namespace AIReadBuffer.CYNOTEC
{
    public class AnalogRange
    {
        private readonly double _offset;

        /// <summary>
        /// Initializes an instance of the <see cref="AnalogRange"/> class
        /// </summary>
        /// <param name="rangeIndex"> Index of the range </param>
        /// <param name="physicalUnit"> Physical unit for the range </param>
        /// <param name="digitalMin"> Minimum digital value </param>
        /// <param name="digitalMax"> Maximum digital value </param>
        /// <param name="physicalMin"> Minimum physical value </param>
        /// <param name="physicalMax"> Maximum physical value </param>
        public AnalogRange(uint rangeIndex, uint physicalUnit, uint digitalMin, uint digitalMax, double physicalMin, double physicalMax)
        {
            RangeIndex = rangeIndex;
            // Example: -10…10 V over 0…65535 gives 20/65535, about 305.18 µV per step. digitalMax
            // must exceed digitalMin, since the uint difference wraps below it and is zero when
            // they are equal.
            PhysicalResolution = (physicalMax - physicalMin) / (digitalMax - digitalMin);
            // Chosen so that digitalMin maps to physicalMin. In the example, 0 gives -10 V and
            // 65535 gives 10 V.
            _offset = physicalMin - digitalMin * PhysicalResolution;
            UnitSymbol = AdqCommon.GetPhysicalUnitSymbol(physicalUnit);
            UnitName = AdqCommon.GetPhysicalUnitName(physicalUnit);
            InitRangeText(physicalMin, physicalMax);
        }


        /// <summary>
        /// Gets the range index
        /// </summary>
        public uint RangeIndex { get; private set; }


        /// <summary>
        /// Gets the range text that describes the analog range
        /// </summary>
        public string RangeText { get; private set; }


        /// <summary>
        /// Gets the unit symbol
        /// </summary>
        public string UnitSymbol { get; private set; }


        /// <summary>
        /// Gets the unit name
        /// </summary>
        public string UnitName { get; private set; }


        /// <summary>
        /// Gets the physical resolution (change between two least significant bits) for the range
        /// </summary>
        public double PhysicalResolution { get; }


        /// <summary>
        /// Converts the given <paramref name="digitalValue"/> to the corresponding physical value
        /// </summary>
        /// <param name="digitalValue">The digital value to convert</param>
        /// <returns>The converted physical value</returns>
        public double DigitalToPhysical(uint digitalValue)
        {
            // A linear mapping, so values outside the digital range extrapolate beyond the
            // physical limits.
            return digitalValue * PhysicalResolution + _offset;
        }


        private void InitRangeText(double physicalMin, double physicalMax)
        {
            StringBuilder sb = new StringBuilder();
            // Example: index 0 over -10…10 V gives "0: -10V...10V".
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
