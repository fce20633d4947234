/*
 * A switch for list rows that carries the id of its row in Value, so a Toggled handler can tell
 * which item was switched from the sender alone.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class ExtendedListSwitch : Switch
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ExtendedListSwitch), null);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
