/*
 * A tabbed page base with no added behaviour; OnAppearing only calls the base.
 */
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public class BaseTabbedPage : TabbedPage
    {

        public BaseTabbedPage()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
