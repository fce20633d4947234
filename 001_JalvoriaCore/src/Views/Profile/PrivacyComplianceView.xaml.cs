/*
 * Shows the privacy compliance page in a web view, setting the auth cookie on each appearance and,
 * until the view model reports it is loaded, marking it busy and binding the web view's source to
 * its URL.
 */
using Jalvoria.Core.ViewModels.Profile;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Profile
{
    public partial class PrivacyComplianceView : BaseContentPage
    {
        PrivacyComplianceViewModel _viewModel;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited so the cookie is in place before the source is bound below.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.PrivacyComplianceSource = _viewModel._privacyComplianceUrl;

                // The path is resolved against the page's BindingContext.
                CustomWebView.SetBinding(Controls.CustomWebView.SourceProperty, nameof(_viewModel.PrivacyComplianceSource));
            }
        }

        public PrivacyComplianceView()
        {
            InitializeComponent();

            _viewModel = BindingContext as PrivacyComplianceViewModel;

            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
    }
}
