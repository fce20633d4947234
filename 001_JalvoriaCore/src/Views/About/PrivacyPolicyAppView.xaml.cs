/*
 * Code-behind for a privacy-policy page that sets an auth cookie on its web view each time it
 * appears, and binds the web view's source to the view model only while the view model reports it
 * is not yet loaded.
 */
using System;
using Jalvoria.Core.ViewModels.About;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyAppView : BaseContentPage
    {
        private PrivacyPolicyAppViewModel _viewModel;

        public PrivacyPolicyAppView()
        {
            InitializeComponent();
            // Read after InitializeComponent so any BindingContext declared in the XAML is already
            // in place.
            _viewModel = BindingContext as PrivacyPolicyAppViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before the source is bound, so the cookie is set before the page is
            // requested.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty, "PrivacyPolicySource");
            }
        }
    }
}
