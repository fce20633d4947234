/*
 * A label drawn on a rounded background (a message box, e.g. the video player's error). Its
 * style gives the colours and padding; the rounding is the platform renderer's part.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class RoundedLabel : Label
    {
    }
}
