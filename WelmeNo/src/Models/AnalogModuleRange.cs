/*
 * Describes one input range as a linear mapping between digital codes DigitalMin..DigitalMax and
 * physical values PhysicalMin..PhysicalMax. It also holds the display texts and the adjustment
 * limits, which are trimmed inward by AdjustmentTrimmingDigital. Every value is derived in the
 * constructor; afterwards only the Nominal properties can change. The methods convert between the
 * two scales, snap entered values to representable codes, and classify measured values against the
 * default tolerance.
 */
using WelmeNo.Utility;
using System;
using System.Linq;

namespace WelmeNo.Models
{
    public class AnalogModuleRange
    {
        private readonly double _physicalRange, _digitalOffset;
        private double _physicalMaxAdjustmentWithDelta, _physicalMinAdjustmentWithDelta;

        public AnalogModuleRange(uint rangeIndex, uint digitalMin, uint digitalMax, uint physicalUnit, double physicalMin, double physicalMax)
        {
            RangeIndex = rangeIndex;
            DigitalMin = digitalMin;
            DigitalMax = digitalMax;
            PhysicalUnit = physicalUnit;
            PhysicalMin = physicalMin;
            PhysicalMax = physicalMax;
            // For example, a 0..65535 range with -10..10 V gives DigitalRange 65535 and
            // PhysicalResolution 20/65535, about 0.000305 V per code. If DigitalMin equals
            // DigitalMax, the double division yields infinity or NaN.
            DigitalRange = DigitalMax - DigitalMin;
            ResolutionBits = AdqCommon.GetResolutionBits(DigitalRange);
            DigitalRangeText = string.Format("{0}...{1}", DigitalMin, DigitalMax);
            _physicalRange = PhysicalMax - PhysicalMin;
            PhysicalResolution = _physicalRange / DigitalRange;
            // The digital value, possibly fractional, that physical 0 maps to. In the example
            // above this is 0 - (-10)/(20/65535) = 32767.5.
            _digitalOffset = DigitalMin - PhysicalMin / PhysicalResolution;
            UnitSymbol = AdqCommon.GetUnitSymbol(PhysicalUnit);
            PhysicalRangeText = AdqCommon.FormatRangeWithUnit(PhysicalMin, PhysicalMax, PhysicalUnit);
            PhysicalRangeDisplayText = AdqCommon.GetRangeShortText(PhysicalMin, PhysicalMax, UnitSymbol);
            RangeDisplayText = string.Format("Range {0}, {1}", rangeIndex, PhysicalRangeDisplayText);
            InitAdjustmentValues();
        }

        /// <summary>
        /// The adjustment limits sit AdjustmentTrimmingDigital codes inside each end of the range,
        /// and the nominal points start at those limits.
        /// </summary>
        private void InitAdjustmentValues()
        {
            DigitalMaxAdjustment = DigitalMax - AdjustmentCommon.AdjustmentTrimmingDigital;
            DigitalMinAdjustment = DigitalMin + AdjustmentCommon.AdjustmentTrimmingDigital;
            AdjustmentRangeLimitDigitalText = string.Format("{0}...{1}", DigitalMinAdjustment, DigitalMaxAdjustment);
            PhysicalMaxAdjustment = DigitalToPhysical(DigitalMaxAdjustment);
            PhysicalMinAdjustment = DigitalToPhysical(DigitalMinAdjustment);
            // A margin of a quarter code lets values that round onto a limit code still pass
            // GetExactDoubleValue.
            _physicalMaxAdjustmentWithDelta = PhysicalMaxAdjustment + (PhysicalResolution / 4);
            _physicalMinAdjustmentWithDelta = PhysicalMinAdjustment - (PhysicalResolution / 4);
            AdjustmentRangeLimitPhysicalText = AdqCommon.FormatRangeWithUnit(PhysicalMinAdjustment, PhysicalMaxAdjustment, PhysicalUnit);
            SetDefaultAdjustmentTolerance();
            NominalDigitalUpper = DigitalMaxAdjustment;
            NominalDigitalLower = DigitalMinAdjustment;
            NominalPhysicalUpper = PhysicalMaxAdjustment;
            NominalPhysicalLower = PhysicalMinAdjustment;
        }

        /// <summary>
        /// The percentage is 100 × trim / DigitalRange, capped at MaxAdjustmentTolerancePercent,
        /// and the digital tolerance rounds up. For example, a trim of 10 on a range of 1000 gives
        /// 1%, and if that is not capped, ceil(1000 × 1 / 100) = 10 codes.
        /// </summary>
        private void SetDefaultAdjustmentTolerance()
        {
            double testPercent = 100.0 * AdjustmentCommon.AdjustmentTrimmingDigital / DigitalRange;
            DefaultAdjustmentTolerancePercent = Math.Min(testPercent, AdjustmentCommon.MaxAdjustmentTolerancePercent);
            DefaultAdjustmentToleranceDigital = (uint)Math.Ceiling(DigitalRange * DefaultAdjustmentTolerancePercent / 100);
        }

        //Public Properties (from constructor)
        public uint RangeIndex { get; }
        public uint PhysicalUnit { get; }
        public string UnitSymbol { get; }
        public uint DigitalMin { get; }
        public uint DigitalMax { get; }
        public double PhysicalMin { get; }
        public double PhysicalMax { get; }
        public uint ResolutionBits { get; }
        public double PhysicalResolution { get; }
        public uint DigitalRange { get; }
        public string DigitalRangeText { get; }
        public string PhysicalRangeText { get; }
        public string PhysicalRangeDisplayText { get; }
        public string RangeDisplayText { get; }

        //Public Properties
        public uint DefaultAdjustmentToleranceDigital { get; private set; }
        public double DefaultAdjustmentTolerancePercent { get; private set; }
        public string AdjustmentRangeLimitDigitalText { get; private set; }
        public string AdjustmentRangeLimitPhysicalText { get; private set; }
        public uint DigitalMinAdjustment { get; private set; }
        public uint DigitalMaxAdjustment { get; private set; }
        public double PhysicalMinAdjustment { get; private set; }
        public double PhysicalMaxAdjustment { get; private set; }
        public uint NominalDigitalUpper { get; set; }
        public double NominalPhysicalUpper { get; set; }
        public uint NominalDigitalLower { get; set; }
        public double NominalPhysicalLower { get; set; }

        //Public Functions
        public uint PhysicalToDigital(double physicalValue)
        {
            return (uint)Math.Round(physicalValue / PhysicalResolution + _digitalOffset);
        }

        public double DigitalToPhysical(uint digitalValue)
        {
            // The inverse of PhysicalToDigital: DigitalMin maps to PhysicalMin.
            return PhysicalResolution * ((double)digitalValue - DigitalMin) + PhysicalMin;
        }

        /// <summary>
        /// A value outside the adjustment window plus margin is replaced by defaultValue. It is
        /// then snapped to the nearest code and converted back. For example, 0.0001 V → code 32768
        /// → about 0.000153 V.
        /// </summary>
        public double GetExactDoubleValue(double value, double defaultValue)
        {
            double exactVal = value;

            if (exactVal < _physicalMinAdjustmentWithDelta || exactVal > _physicalMaxAdjustmentWithDelta)
            {
                exactVal = defaultValue;
            }

            uint digitalVal = PhysicalToDigital(exactVal);
            return DigitalToPhysical(digitalVal);
        }

        /// <summary>
        /// Returns OutOfRange outside DigitalMin..DigitalMax, Critical when the deviation exceeds
        /// the default tolerance percentage, and InRange otherwise. The uint subtraction wraps when
        /// actual &lt; nominal, and the cast to int turns it back into the negative difference
        /// before Abs.
        /// </summary>
        public ValueStatus GetValueStatus(uint nominal, uint actual)
        {
            ValueStatus retval = ValueStatus.Normal;
            if (actual > DigitalMax || actual < DigitalMin)
            {
                retval = ValueStatus.OutOfRange;
            }
            else if (Math.Abs((int)(actual - nominal) * 100.0 / DigitalRange) > DefaultAdjustmentTolerancePercent)
            {
                retval = ValueStatus.Critical;
            }
            else
            {
                retval = ValueStatus.InRange;
            }
            return retval;
        }

        /// <summary>
        /// Same classification on the physical scale, with the deviation taken as a share of the
        /// full physical range.
        /// </summary>
        public ValueStatus GetValueStatus(double nominal, double actual)
        {
            ValueStatus retval = ValueStatus.Normal;
            if (actual > PhysicalMax || actual < PhysicalMin)
            {
                retval = ValueStatus.OutOfRange;
            }
            else if (Math.Abs((actual - nominal) * 100.0 / _physicalRange) > DefaultAdjustmentTolerancePercent)
            {
                retval = ValueStatus.Critical;
            }
            else
            {
                retval = ValueStatus.InRange;
            }
            return retval;
        }

        /// <summary>
        /// Returns an empty string when the value lies within PhysicalMin..PhysicalMax, bounds
        /// included.
        /// </summary>
        public string ValidateWithinRangeLimits(double physicalValue)
        {
            string retval = string.Empty;
            if(physicalValue > PhysicalMax || physicalValue < PhysicalMin)
            {
                retval = "The value is out of the physical range " + PhysicalRangeText;
            }
            return retval;
        }
    }
}
