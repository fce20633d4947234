/*
 * Loads the page's XAML and hides the navigation bar, leaving no title bar or back button on this
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppConsentView : BaseContentPage
    {
        public AppConsentView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
