/*
 * Quits the app when the person asks to (NotConnectedView's Quit).
 */
using Jalvoria.Core.Helpers;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.Droid.DependencyService.CloseApplication))]

namespace Jalvoria.Droid.DependencyService
{
    public class CloseApplication : ICloseApplication
    {
        public void QuitApp()
        {
            CrossCurrentActivity.Current.Activity?.Finish();
        }
    }
}
