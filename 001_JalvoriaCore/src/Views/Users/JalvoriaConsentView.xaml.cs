/*
 * Builds this consent page from its XAML and hides the navigation bar, so it shows neither title
 * nor back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JalvoriaConsentView : BaseContentPage
    {
        public JalvoriaConsentView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
