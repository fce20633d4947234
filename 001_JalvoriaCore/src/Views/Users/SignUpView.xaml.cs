/*
 * Code-behind for the sign-up page. The constructor takes its view model from the binding context
 * set in XAML, and the later handlers use that view model to load the web view and navigate.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.ViewModels.Users;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    public partial class SignUpView : BaseContentPage
    {
        private SignUpViewModel _viewModel;

        public SignUpView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The as cast gives null when the binding context is not a SignUpViewModel, and every
            // later handler dereferences _viewModel, so the XAML must supply that type.
            _viewModel = BindingContext as SignUpViewModel;

            Settings.IsSignUpViewLoading = true;

            // Only this variant overrides the logo width; other variants keep whatever width the
            // XAML sets.
            if (GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp)
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    mainImage.WidthRequest = 250;
                }
                else
                {
                    mainImage.WidthRequest = 300;
                }
            }

            //logout
            DependencyService.Get<IClearCookies>().Clear();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is reassigned each time the page appears, not once in the constructor.
            CustomWebView.Source = _viewModel.LoaderPageUrl;
        }

        private void Tapped_Terms(object sender, EventArgs e)
        {
            // The command parameter is true.
            _viewModel.NavigateToTermsCommand.Execute(true);
        }

        private void ShowPassword_Tapped(object sender, EventArgs e)
        {
            // The label text holds the toggle state: one glyph code means the password is hidden,
            // and any other text takes the branch that hides it.
            if (ShowPassword.Text == "\uE964")
            {
                ShowPassword.Text = "\uE965";
                PasswordEntry.IsPassword = false;
            }
            else
            {
                ShowPassword.Text = "\uE964";
                PasswordEntry.IsPassword = true;
            }
        }
    }
}
