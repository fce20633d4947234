/*
 * Builds the page from its XAML and hides the navigation bar, so no title or back button appears
 * above it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlreadyRegisteredView : BaseContentPage
    {
        public AlreadyRegisteredView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
