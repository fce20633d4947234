/*
 * One-way binding converter that formats a DateTime through DateTimeUtility.GetDisplayDateTime.
 * Non-DateTime values, including null, pass through unchanged, and ConvertBack throws
 * NotImplementedException, so the binding must not write back.
 */
using System;
using System.Globalization;
using Jalvoria.Core.Helpers.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class DatetimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime date)
            {
                var dateTimeDisplay = DateTimeUtility.GetDisplayDateTime(date);
                return dateTimeDisplay;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
