/*
 * Two-way converter between double and text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class DoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double doubleval)
            {               
                // The culture argument is ignored; ToString formats with the current culture.
                return doubleval.ToString();
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var stringValue = value as string;
            double convertedDouble;

            // Parses with the current culture, so "3.5" gives 3.5 where the decimal point is a
            // period. Null or unparsable text returns the original value.
            if (double.TryParse(stringValue, out convertedDouble))
                return convertedDouble;

            return value;
        }
    }
}
