/*
 * Shows a page whose WebView loads an address from the view model, marking the model busy and
 * binding the source on each appearance until IsLoaded is true.
 */
using Jalvoria.Core.ViewModels.Tormeto;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Tormeto
{
    public partial class AboutUsView : BaseContentPage
    {
        AboutUsViewModel _viewModel;

        public AboutUsView() : base()
        {
            InitializeComponent();
            // Read only after InitializeComponent; a context of any other type leaves _viewModel
            // null.
            _viewModel = BindingContext as AboutUsViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.WebViewUrl = _viewModel._webViewUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, "WebViewUrl");
            }
        }
    }
}
