/*
 * A small count or marker shown over a tab: a label with Text, TextColor and BackgroundColor,
 * its text centred both ways.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class Badge : Label
    {
        public Badge()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
        }
    }
}
