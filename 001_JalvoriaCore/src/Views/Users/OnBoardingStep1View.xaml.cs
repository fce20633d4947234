/*
 * Builds the compiled XAML page, then hides the navigation bar and blanks the back-button title
 * that a page pushed on top of it would show.
 */
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnBoardingStep1View : BaseContentPage
    {
        public OnBoardingStep1View()
        {
            // Runs first, so the XAML-defined elements exist before the code sets anything on the
            // page.
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
