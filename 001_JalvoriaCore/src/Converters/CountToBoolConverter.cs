/*
 * Binding converter that maps an int count to true when it is above zero. Any other value,
 * including null, passes through unchanged, and ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class CountToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int count)
            {
                return count > 0;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
