/*
 * Wraps a ConvertDelegate together with a name, so several converters can share one conversion
 * routine and still tell which one is calling.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Data;

namespace GaldeDex.MVVM.Converters {
    internal class GroupConverter : IValueConverter {
        /// <summary>
        /// Passed as the first argument on every call, so the shared delegate can branch on it.
        /// </summary>
        string _name;
        ConvertDelegate _convert;
        public GroupConverter(string name, ConvertDelegate convert) {
            _name = name;
            _convert = convert;
        }

        /// <summary>
        /// Both directions pass the value through the same delegate, with the converter's name.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _convert(_name, value, targetType, parameter, culture);
        }

        /// <summary>
        /// The same delegate receives the target value here, so its arguments alone do not reveal
        /// which direction it is converting.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _convert(_name, value, targetType, parameter, culture);
        }
    }
}
