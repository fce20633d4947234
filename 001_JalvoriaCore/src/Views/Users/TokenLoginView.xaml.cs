/*
 * Code-behind for a token login page that takes its view model from the binding context, hides the
 * navigation bar and listens for changes to the loader page address. When that address is set, it
 * optionally sets an auth cookie and then points the web view at it. On appearing, the same web
 * view shows the terms URL and a view event is logged. Tap handlers close the modal page and
 * switch the token field between masked and plain text.
 */
using Jalvoria.Core.ViewModels.Users;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    public partial class TokenLoginView : BaseContentPage
    {
        TokenLoginViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenLoginView"/> class.
        /// </summary>
        public TokenLoginView()
        {
            this.InitializeComponent();            

            // The XAML must set BindingContext to a TokenLoginViewModel, because the result of
            // this cast is used on the next line.
            _viewModel = this.BindingContext as TokenLoginViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }


        public static bool IsPageInNavigationStack<TPage>(INavigation navigation) where TPage : Page
        {
            // Checks the page just below the top. For a stack of [A, B, this], Count is 3 and
            // index 1 gives B.
            if (navigation.NavigationStack.Count > 1 && navigation.NavigationStack[navigation.NavigationStack.Count - 2] is TPage)
            {
                return true;
            }

            return false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel = (TokenLoginViewModel)BindingContext;
            CustomWebView.Source = ViewModel.TermsAndConditionsUrl;

			GAHelper.SendView = "LoginView";
			GAHelper.EventCategory = "Example-LoginViewLoaded";
			GAHelper.EventAction = "Example-LoginViewLoadAction";
			GAHelper.EventLabel = "Example-LoginViewLoadLabel";
			GAHelper.EventLongValue = 1;
			GAHelper.LogData();
        }

        private async void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TokenLoginViewModel.LoaderPageSource) &&
                !string.IsNullOrEmpty(_viewModel.LoaderPageSource))
            {
                // An address containing "dc=true" loads without the auth cookie.
                if (!_viewModel.LoaderPageSource.Contains("dc=true"))
                {
                    await CustomWebView.SetAuthCookie();
                }

                // The binding comes after the cookie is awaited, so the cookie is in place before
                // the page loads.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.LoaderPageSource));
            }
        }

        private void ShowPassword_Tapped(object sender, EventArgs e)
        {
            // The icon text holds the current state: one glyph means masked and the other means
            // visible.
            if (ShowToken.Text == "\uE964")
            {
                // Show password
                ShowToken.Text = "\uE965";
                this.TokenEntryField.IsPassword = false;
                // Puts the cursor at the end of the text. Null text gives position 0.
                TokenEntryField.CursorPosition = TokenEntryField.Text?.Length ?? 0;
                return;
            }
            // Hide password
            ShowToken.Text = "\uE964";
            this.TokenEntryField.IsPassword = true;
        }

    }
}
