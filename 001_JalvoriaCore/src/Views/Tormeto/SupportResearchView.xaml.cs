/*
 * Shows a web page whose view model comes from the XAML binding context; while that view model is
 * not loaded, each appearance marks it busy and points the web view at its stored URL.
 */
using Jalvoria.Core.Views.Common;
using Jalvoria.Core.ViewModels.Tormeto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Tormeto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportResearchView : BaseContentPage
    {
        private SupportResearchViewModel _viewModel;
        public SupportResearchView()
        {
            InitializeComponent();
            _viewModel = BindingContext as SupportResearchViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.WebViewUrl = _viewModel._webViewUrl;
                // The path is only the property name, resolved against the page's binding context,
                // so later changes to WebViewUrl reload the web view.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.WebViewUrl));
            }
        }
    }
}
