/*
 * Turns a string value into a bool by matching it against the converter parameter, which lists
 * '|'-separated options.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GaldeDex.MVVM.Converters
{
    /// <summary>
    /// 문자가 일치할 경우 True, 아니면 False, parameter 지정해서 사용
    /// </summary>
    public class StringToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.GetType() != typeof(string))
            {
                return false;
            }
            // A one-character value is true if it contains any option: value "A" with parameter
            // "A|B" matches the "A" option, and an empty option, as in "B|", matches every value.
            if (value.ToString().Length == 1)
            {
                string[] calls = ((string)parameter).Split('|');

                foreach (string call in calls)
                {
                    if (value.GetType() == typeof(string) && ((string)value).IndexOf(call) != -1)
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                // Any other value is searched for inside the whole parameter, separator included,
                // so "AB" and "B|C" both match "AB|CD", and an empty value always gives true.
                return ((string)parameter).IndexOf(value.ToString()) != -1 ? true : false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
