/*
 * Binding converter that negates a bool, both ways. A value that is not a bool counts as false,
 * so it gives true.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool flag && flag);
        }
    }
}
