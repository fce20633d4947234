/*
 * Shows the privacy policy in CustomWebView. Each time the page appears, it first sets the auth
 * cookie and then, until the view model reports IsLoaded, marks the view model busy and binds the
 * web view's source to PrivacyPolicySource.
 */
using Jalvoria.Core.ViewModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyView : BaseContentPage
    {
        private PrivacyPolicyViewModel _viewModel;

        public PrivacyPolicyView()
        {
            InitializeComponent();
            _viewModel = BindingContext as PrivacyPolicyViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty, "PrivacyPolicySource");
            }
        }
    }
}
