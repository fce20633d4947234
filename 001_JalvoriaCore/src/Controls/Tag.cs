/*
 * A short text on a rounded background (e.g. a tracker's badge). CornerRadius is the rounding
 * for the platform renderer; text, colours, size and padding are the label's own.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class Tag : Label
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(Tag), 0d);

        public Tag()
        {
            VerticalTextAlignment = TextAlignment.Center;
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
