/*
 * Wraps a page in the app's CustomNavigationView with white bar text and returns it as a
 * NavigationPage.
 */
using Jalvoria.Core.Views.Navigation;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public static class NavigationPageHelper
    {
        public static NavigationPage Create(Page page)
        {
            var nav = new CustomNavigationView(page);

            nav.BarTextColor = Color.White;

            return nav;
        }
    }
}
