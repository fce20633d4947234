/*
 * Builds the page from its XAML and hides the navigation bar, so moving between steps relies on
 * the page's own next and back buttons.
 */
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class OnBoardingStep3View : BaseContentPage
    {
        public OnBoardingStep3View()
        {
            InitializeComponent();
            // The empty title applies to the back button shown on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
