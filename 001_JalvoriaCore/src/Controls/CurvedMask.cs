/*
 * The band of MaskColor with a curved edge that closes a coloured page header. Here it is a box
 * filled with MaskColor; the curve is the platform renderer's part.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class CurvedMask : BoxView
    {
        public static readonly BindableProperty MaskColorProperty = BindableProperty.Create(nameof(MaskColor), typeof(Color), typeof(CurvedMask), Color.Default, propertyChanged: OnMaskColorChanged);

        public Color MaskColor
        {
            get => (Color)GetValue(MaskColorProperty);
            set => SetValue(MaskColorProperty, value);
        }

        private static void OnMaskColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CurvedMask)bindable).Color = (Color)newValue;
        }
    }
}
