/*
 * Builds the page from its XAML and hides the navigation bar, so the page has no title bar or back
 * button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAccountPlanView : BaseContentPage
    {
        public UserAccountPlanView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
