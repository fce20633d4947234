/*
 * A label on a rounded background, used as a tag (a card's section) and as the week-day buttons
 * of the reminder picker, whose style is swapped to show a day picked. RoundedLabelText becomes
 * its text; the rounding is the platform renderer's part.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Common
{
    public class RoundedLabel : Label
    {
        public static readonly BindableProperty RoundedLabelTextProperty = BindableProperty.Create(nameof(RoundedLabelText), typeof(string), typeof(RoundedLabel), null, propertyChanged: (bindable, oldValue, newValue) => ((RoundedLabel)bindable).Text = (string)newValue);

        public string RoundedLabelText
        {
            get => (string)GetValue(RoundedLabelTextProperty);
            set => SetValue(RoundedLabelTextProperty, value);
        }
    }
}
