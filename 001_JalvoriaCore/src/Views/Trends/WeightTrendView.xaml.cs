/*
 * Shows weight trends in a web view: each time the page appears it sets an auth cookie, then, if
 * the view model has not loaded, marks it busy and binds the web view's source.
 */
using Jalvoria.Core.ViewModels.Trends;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeightTrendView : BaseContentPage
    {
        WeightTrendViewModel _viewModel;

        public WeightTrendView()
        {
            InitializeComponent();

            // Read after InitializeComponent so that a BindingContext set in the XAML is present.
            _viewModel = BindingContext as WeightTrendViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before the source is bound, so the cookie is set before the page is
            // requested.
            await this.CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                this.CustomWebView.SetBinding(WebView.SourceProperty, "WeightTrendSource");
            }
        }
    }
}
