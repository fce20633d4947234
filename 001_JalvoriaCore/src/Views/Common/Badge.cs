/*
 * A count shown over an icon or next to a list row (e.g. the number of items in a menu group):
 * a label whose BadgeText, BadgeTextColor and BadgeBackgroundColor become its text, text colour
 * and background, its text centred both ways.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Common
{
    public class Badge : Label
    {
        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(Badge), null, propertyChanged: (bindable, oldValue, newValue) => ((Badge)bindable).Text = (string)newValue);

        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(Badge), Color.Default, propertyChanged: (bindable, oldValue, newValue) => ((Badge)bindable).TextColor = (Color)newValue);

        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(Badge), Color.Default, propertyChanged: (bindable, oldValue, newValue) => ((Badge)bindable).BackgroundColor = (Color)newValue);

        public Badge()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public Color BadgeTextColor
        {
            get => (Color)GetValue(BadgeTextColorProperty);
            set => SetValue(BadgeTextColorProperty, value);
        }

        public Color BadgeBackgroundColor
        {
            get => (Color)GetValue(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }
    }
}
