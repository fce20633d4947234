/*
 * Loads the page from its XAML and hides the navigation bar, so no title or back button shows
 * above it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordRecoveryView : BaseContentPage
    {
        public PasswordRecoveryView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
