/*
 * Shows a page through a web view whose source is bound to the view model; until the model reports
 * loaded, every appearance sets it busy, copies its stored address into the bindable property and
 * binds again.
 */
using Jalvoria.Core.ViewModels.Tormeto;
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Tormeto
{
    public partial class SourceOfSupportView : BaseContentPage
    {
        SourceOfSupportViewModel _viewModel;

        public SourceOfSupportView()
        {
            InitializeComponent();
            _viewModel = BindingContext as SourceOfSupportViewModel;
            // The empty back-button title means pages pushed on top of this one show no title text
            // beside their back arrow.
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
