/*
 * Acts as a brief stop on logout: once the page appears and 300 ms pass, it sends the user to a
 * login screen, passing the logout constant along.
 */
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        public LogoutView()
        {
            // The navigation service is resolved from the view model locator before the XAML is
            // initialized.
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            // The navigation runs after this pause and before the base appearing handler.
            await Task.Delay(300);
            // App type 2 selects the token login view model; any other value falls through to the
            // regular login view model.
            if (Settings.AppType == 2)
            {
                await NavigationService.NavigateToAsync<TokenLoginViewModel>(Consts.Logout);
            }
            else
            {
                await NavigationService.NavigateToAsyncByType(typeof(LoginViewModel), Consts.Logout);
            }

            base.OnAppearing();
        }
    }
}
