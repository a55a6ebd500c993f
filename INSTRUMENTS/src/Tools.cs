using System;

namespace INSTRUMENTS
{
    public static class Tools
    {
        // Parses a SDM result of the form "+2.83280963E-03\n", whatever the culture's decimal
        // separator, and scales the computed value by 1000.
        public static void GetDoubleValueFromFormattedResult(string strValue, out double dValue)
        {
            // Assumes the first character is the mantissa sign and the last four are sign, two
            // exponent digits and the trailing newline; shorter input throws.
            string strMantissaSign = strValue.Substring(0, 1);
            string strExponentSign = strValue.Substring(strValue.Length - 4, 1);
            string strValueWithoutSign = strValue.Substring(1, strValue.Length - 6);

            int iExponent = -(strValueWithoutSign.Length - strValue.IndexOf("."));
            // Only two exponent digits are read, so a three digit exponent would be misparsed.
            int iPostExponent = Convert.ToInt32(strValue.Substring(strValue.Length - 3, 2));
            iExponent = strExponentSign == "+" ? iExponent + iPostExponent : iExponent - iPostExponent;

            // The exponent counts the fraction digits, so the digits are read without the point.
            dValue = Convert.ToDouble(strValueWithoutSign.Replace(".", "")) * Math.Pow(10, iExponent);
            if (strMantissaSign == "-")
                dValue = -dValue;
            dValue = dValue * 1000; // [V] -> [mV]
        }
    }
}
