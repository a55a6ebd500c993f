using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using WelmeNo.Utility;

namespace WelmeNo.Converters
{
    /// <summary>
    /// Converter class used when binding a ValueStatus to the Foreground color of the View.
    /// </summary>
    public class ValueStatusToColorConverter : IValueConverter
    {
        /// <summary>
        /// Converts ValueStatus to Windows.Media.Brush
        /// </summary>
        /// <param name="value">Source data being passed in</param>
        /// <param name="targetType">The expected Type the target is to receive</param>
        /// <param name="parameter">A parameter passed in by the ConverterParameter property</param>
        /// <param name="culture">The cultural info being used</param>
        /// <returns>The value to be used by the target</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not a ValueStatus leave the foreground unchanged, while status
            // values with no mapping fall back to black.
            if (value is ValueStatus)
            {
                ValueStatus status = (ValueStatus)value;
                switch (status)
                {
                    case ValueStatus.Normal:
                        return Brushes.Black;
                    case ValueStatus.InRange:
                        return Brushes.Green;
                    case ValueStatus.Critical:
                        return Brushes.Coral;
                    case ValueStatus.OutOfRange:
                        return Brushes.Red;
                    default:
                        return Brushes.Black;
                }
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Not used in this converter
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
