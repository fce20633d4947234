/*
 * Tints the status bar to the colour ThemeHelper picks for the page, with dark or light icons.
 */
using AndroidX.Core.View;
using Jalvoria.Core.Interfaces;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(Jalvoria.Droid.DependencyService.EnvironmentService))]

namespace Jalvoria.Droid.DependencyService
{
    public class EnvironmentService : IEnvironment
    {
        public void SetStatusBarColor(Color color, bool darkStatusBarTint)
        {
            var window = CrossCurrentActivity.Current.Activity?.Window;
            if (window == null)
            {
                return;
            }

            window.SetStatusBarColor(color.ToAndroid());
            WindowCompat.GetInsetsController(window, window.DecorView).AppearanceLightStatusBars = darkStatusBarTint;
        }
    }
}
