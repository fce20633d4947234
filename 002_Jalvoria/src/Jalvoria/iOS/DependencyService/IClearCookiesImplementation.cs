/*
 * Registered with the Xamarin.Forms DependencyService as IClearCookies; Clear removes every
 * WebView cookie through Android's CookieManager and ignores any exception.
 */
using Jalvoria.Core.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.iOS.DependencyService.IClearCookiesImplementation))]

namespace Jalvoria.iOS.DependencyService
{
    public class IClearCookiesImplementation : IClearCookies
    {
        public void Clear()
        {
            try
            {
                Android.Webkit.CookieManager.Instance.RemoveAllCookie();
            }
            catch (System.Exception ex)
            {
                // ignored
            }
        }
    }
}
