/*
 * Event-args converter for EventToCommandBehavior: gives the item of a ListView ItemAppearing or
 * ItemDisappearing event, or null for anything else. ConvertBack throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class ItemVisibilityEventArgstemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemVisibilityEventArgs)?.Item;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
