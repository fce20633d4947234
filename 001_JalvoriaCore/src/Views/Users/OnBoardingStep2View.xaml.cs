/*
 * Code-behind for the optional name step: it loads the XAML layout and hides the navigation bar,
 * so the page's own button moves forward.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class OnBoardingStep2View : BaseContentPage
    {
        public OnBoardingStep2View()
        {
            InitializeComponent();

            // An empty title means the next pushed page shows no text beside its back arrow.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
