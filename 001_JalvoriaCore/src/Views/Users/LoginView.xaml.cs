/*
 * Code-behind for the sign-in page that takes its view model from the BindingContext set during
 * XAML setup and listens for its property changes. When LoaderPageSource gets a non-empty value,
 * the embedded web view is bound to it, after an awaited auth cookie call unless the address
 * contains "dc=true". Each time the page appears, it first awaits a navigation call and then fills
 * the static GAHelper fields before calling LogData.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : BaseContentPage
    {
        #region Private variables
        LoginViewModel _viewModel;
        #endregion

        public LoginView()
        {
            InitializeComponent();
            // The as-cast yields null if the XAML did not set a LoginViewModel, and the
            // subscription on the next line would then throw.
            _viewModel = BindingContext as LoginViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetHasNavigationBar(this, false);

            DependencyService.Get<IClearCookies>().Clear();
        }

        public async void OnSignupStackTapped(object sender, EventArgs e)
        {
            var signUpPage = new SignUpView();
            await Navigation.PushAsync(signUpPage);
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        public static bool IsPageInNavigationStack<TPage>(INavigation navigation)
            where TPage : Page
        {
            // This checks the page just below the top, so a stack of [A, LoginView] tests index 0
            // and a one-page stack returns false.
            return (navigation.NavigationStack.Count > 1 && navigation.NavigationStack[navigation.NavigationStack.Count - 2] is TPage);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TokenLoginViewModel>(Consts.Logout, true);
            GAHelper.SendView = "LoginView";

            GAHelper.EventCategory = "Example-LoginViewLoaded";
            GAHelper.EventAction = "Example-LoginViewLoadAction";
            GAHelper.EventLabel = "Example-LoginViewLoadLabel";
            GAHelper.EventLongValue = 1;

            GAHelper.LogData();
        }

        private async void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.LoaderPageSource))
            {
                if (!string.IsNullOrEmpty(_viewModel.LoaderPageSource))
                {
                    // The cookie call is awaited before the binding, so the page loads only after
                    // it finishes.
                    if (!_viewModel.LoaderPageSource.Contains("dc=true"))
                    {
                        await CustomWebView.SetAuthCookie();
                    }
                    // This runs again on every later non-empty change, so the binding is replaced
                    // each time.
                    CustomWebView.SetBinding(WebView.SourceProperty, new Binding(nameof(_viewModel.LoaderPageSource)));
                }
            }
        }

        private void ShowPassword_Tapped(object sender, EventArgs e)
        {
            // Any other text, including the starting value, falls to the else branch and masks the
            // password.
            if (ShowPassword.Text == "\xE964")
            {
                ShowPassword.Text = "\xE965";
                PasswordEntryField.IsPassword = false;
            }
            else
            {
                ShowPassword.Text = "\xE964";
                PasswordEntryField.IsPassword = true;
            }
        }
    }
}
