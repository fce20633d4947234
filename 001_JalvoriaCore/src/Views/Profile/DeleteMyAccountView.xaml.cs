/*
 * Loads a web page into the view on each appearance, awaiting the auth cookie step first and
 * binding the web view's source only while the view model reports it is not yet loaded.
 */
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteMyAccountView : BaseContentPage
    {
        private DeleteMyAccountViewModel _viewModel;

        public DeleteMyAccountView()
        {
            InitializeComponent();

            // Read after InitializeComponent so the context set in XAML exists; OnAppearing needs
            // it to be this view model type.
            _viewModel = BindingContext as DeleteMyAccountViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before the source is bound, so this step completes before the web view gets
            // an address.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;                
                _viewModel.DeleteAccountSource = _viewModel._deleteAccountUrl;
                // The binding path is the property name, resolved against the page's
                // BindingContext.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.DeleteAccountSource));
            }

        }
    }
}
