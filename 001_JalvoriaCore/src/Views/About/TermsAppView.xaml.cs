/*
 * Shows the app's terms in a web view. On each appearance it awaits the web view's SetAuthCookie
 * and then, only while the view model's IsLoaded is false, marks the page busy and binds the web
 * view's source to TAndCSource.
 */
using Jalvoria.Core.ViewModels.About;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAppView : BaseContentPage
    {
        private TermsAppViewModel _viewModel;

        public TermsAppView()
        {
            InitializeComponent();
            // Read after InitializeComponent, once the markup has run; the cast gives null for any
            // type other than TermsAppViewModel.
            _viewModel = BindingContext as TermsAppViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty, "TAndCSource");
            }
        }
    }
}
