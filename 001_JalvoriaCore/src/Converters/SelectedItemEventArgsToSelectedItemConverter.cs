/*
 * Event-args converter for EventToCommandBehavior: gives the selected item of a ListView
 * ItemSelected event (null when the selection is cleared, or for anything else). ConvertBack
 * throws.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Jalvoria.Core.Converters
{
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SelectedItemChangedEventArgs)?.SelectedItem;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
