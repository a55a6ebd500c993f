using System;
using System.Globalization;
using System.Windows.Data;

namespace I2CBoardApplication.Views
{
    /// <summary>
    /// Shows an enum value as a check box or radio button. The parameter names the value that
    /// checks it and, after a '|', the value that unchecking gives: "ON|OFF" for a relay; a radio
    /// button names only its own value, and unchecking it leaves the source to the one checked.
    /// </summary>
    public class EnumToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == ((string)parameter).Split('|')[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] names = ((string)parameter).Split('|');
            if (value is bool isChecked && (isChecked || names.Length > 1))
                return Enum.Parse(targetType, names[isChecked ? 0 : 1]);
            return Binding.DoNothing;
        }
    }
}
