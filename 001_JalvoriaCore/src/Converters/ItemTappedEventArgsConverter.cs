/*
 * Event-args converter for EventToCommandBehavior: gives the tapped item of a ListView
 * ItemTapped event, or null for anything else. ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class ItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemTappedEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
