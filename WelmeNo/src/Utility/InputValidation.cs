/*
 * Checks user text and returns an error message, or an empty string when the input is acceptable.
 * Parsed numbers come back through out parameters and are 0 on failure; doubles parse with the
 * current culture.
 */
namespace WelmeNo.Utility
{
    public static class InputValidation
    {
        /// <summary>
        /// uint.TryParse rejects negatives such as "-5" and values above 4294967295, and those
        /// inputs get the not-a-number message.
        /// </summary>
        public static string ValidateUintValue(string textValue, out uint number)
        {
            number = 0;

            string result = string.Empty;

            if (string.IsNullOrEmpty(textValue))
            {
                result = "Enter a valid number";
            }
            else if (!uint.TryParse(textValue, out number))
            {
                result = "The entered text \"" + textValue + "\" is not a valid number";
            }

            return result;
        }

        public static string ValidateDoubleValue(string textValue, out double physicalValue)
        {
            physicalValue = 0.0;

            string result = string.Empty;

            if (string.IsNullOrEmpty(textValue))
            {
                result = "Enter a valid number";
            }
            else if (!double.TryParse(textValue, out physicalValue))
            {
                result = "The entered text \"" + textValue + "\" is not a valid number";
            }

            return result;
        }

        /// <summary>
        /// Rejects a point value that equals the other point's value, and names that other value in
        /// the message.
        /// </summary>
        public static string ValidateSameValueOtherPoint(uint digitalValue, uint otherDigitalValue, string otherValueName)
        {
            string result = string.Empty;

            if (digitalValue == otherDigitalValue)
            {
                result = "The value is the same as the \"" + otherValueName + "\" value";
            }

            return result;
        }
    }
}
