/*
 * Converts between int? and text, mapping null to an empty string and blank text back to null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GaldeDex.MVVM.Converters
{
    public class NullableIntToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return ((int?)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text of only whitespace counts as blank; otherwise the trimmed text is parsed, so "
            // 42 " gives 42 and non-numeric text throws a FormatException.
            if (((string)value).Trim().Length == 0)
            {
                return null;
            }
            return System.Convert.ToInt32(((string)value).Trim());
        }
    }
}
