/*
 * One-way converter that negates a bool, for bindings whose target property is a bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GaldeDex.MVVM.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a bool target is accepted; any other target type, including bool?, throws.
            if (targetType != typeof(bool))
                throw new InvalidOperationException("The target must be a boolean");
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so this converter suits only one-way bindings.
            throw new ArgumentException("ConvertBack not supported");
        }
        #endregion
    }
}
