/*
 * Multi-value converter that joins two ints into "numerator/denominator" text and splits such text
 * back into two ints.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GaldeDex.MVVM.Converters
{
    public class IntToDenominatorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed ints; for example, 3 and 10 give "3/10".
            int numerator = (int)values[0];
            int denominator = (int)values[1];
            return String.Format("{0}/{1}", numerator, denominator);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Splits on '/', so "3/10" yields 3 and 10; text without a '/' has no values[1], and
            // indexing it throws.
            string[] values = ((string)value).Split('/');
            int numerator = System.Convert.ToInt32(values[0]);
            int denominator = System.Convert.ToInt32(values[1]);
            return new object[] { numerator, denominator };
        }
    }
}
