/*
 * Shows a calories trend page in a web view whose view model comes from the XAML binding context;
 * each time the page appears, it awaits an auth cookie and then binds the web view source, unless
 * the view model reports already loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.ViewModels.Trends;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaloriesTrendView : BaseContentPage
    {
        private CaloriesTrendViewModel _viewModel;
        public CaloriesTrendView()
        {
            InitializeComponent();

            _viewModel = BindingContext as CaloriesTrendViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so the cookie is set before the source binding below triggers the web
            // request.
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                // Binds by path name to the view model's CaloriesTrendSource property.
                CustomWebView.SetBinding(WebView.SourceProperty, "CaloriesTrendSource");
            }
        }
    }
}
