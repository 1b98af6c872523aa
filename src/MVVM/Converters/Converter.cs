/*
 * Declares a conversion delegate that takes a name in addition to the value, target type,
 * parameter and culture of a WPF value conversion.
 */
using System;
using System.Globalization;
using System.Windows;

namespace GaldeDex.MVVM.Converters
{
    public delegate object ConvertDelegate(string name, object value, Type targetType, object parameter, CultureInfo culture);
}
