/*
 * Shows privacy settings in a web view: each appearance awaits setting an auth cookie, then, while
 * the view model is unloaded, marks it busy and binds the web view source to its URL.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Profile;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacySettingView : BaseContentPage
    {
        PrivacySettingViewModel _viewModel;
        public PrivacySettingView()
        {
            InitializeComponent();
            // OnAppearing uses this view model, so XAML must set a PrivacySettingViewModel as
            // BindingContext.
            _viewModel = BindingContext as PrivacySettingViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before binding the source, so the first request carries the cookie.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.PrivacySettingSource = _viewModel._privacySettingUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.PrivacySettingSource));
            }
        }
    }
}
