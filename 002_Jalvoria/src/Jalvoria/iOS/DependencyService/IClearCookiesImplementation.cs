using Jalvoria.Core.Interfaces;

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
