/*
 * Code-behind for a XAML page that builds its markup and hides the navigation bar when it is
 * displayed.
 */
using Jalvoria.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    public partial class UpdateAppView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        public UpdateAppView()
        {
            InitializeComponent();
            // An enclosing NavigationPage reads this attached flag; it has no effect if the page
            // is shown outside one.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
