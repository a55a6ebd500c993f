/*
 * Wraps an AnalogRange for a combo box, which displays the ToString result, the range's RangeText.
 */
using AIReadBuffer.CYNOTEC;

namespace AIReadBuffer.Utility
{
    public class RangeComboBoxItem
    {
        public RangeComboBoxItem(AnalogRange aiRange)
        {
            Range = aiRange;
        }

        public AnalogRange Range { get; }


        public override string ToString()
        {
            return Range.RangeText;
        }
    }
}
