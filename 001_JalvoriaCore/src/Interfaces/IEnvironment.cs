/*
 * Platform hook that sets the status bar colour and whether its tint is dark.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Interfaces
{
    public interface IEnvironment
    {
        void SetStatusBarColor(Color color, bool darkStatusBarTint);
    }
}
