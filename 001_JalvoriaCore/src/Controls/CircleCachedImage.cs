/*
 * A cached image shown in a circle, with a border of BorderColor that is BorderSize wide (no
 * border by default). The round clip and the border are drawn by the platform's image renderer;
 * the control itself carries the two values for it.
 */
using FFImageLoading.Forms;

using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class CircleCachedImage : CachedImage
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleCachedImage), Color.Transparent);

        public static readonly BindableProperty BorderSizeProperty = BindableProperty.Create(nameof(BorderSize), typeof(double), typeof(CircleCachedImage), 0d);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderSize
        {
            get => (double)GetValue(BorderSizeProperty);
            set => SetValue(BorderSizeProperty, value);
        }
    }
}
