/*
 * Code-behind for a web page view: each time it appears while the view model is not yet loaded, it
 * marks the model busy, copies the model's stored address into its bindable one and binds the web
 * view to it.
 */
using Jalvoria.Core.ViewModels.Tormeto;
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Tormeto
{
    public partial class NewsView : BaseContentPage
    {
        NewsViewModel _viewModel;

        public NewsView()
        {
            InitializeComponent();
            _viewModel = BindingContext as NewsViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.WebViewUrl = _viewModel._webViewUrl;
                // The address is assigned before binding, so attaching the binding makes the web
                // view take up the copied address at once.
                CustomWebView.SetBinding(WebView.SourceProperty, "WebViewUrl");
            }
        }
    }
}
