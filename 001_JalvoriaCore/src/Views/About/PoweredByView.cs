/*
 * Shows a web view that, on each appearance until the view model reports loaded, marks the model
 * busy, copies its stored address into WebViewUrl and binds the web view's source to it.
 */
namespace Jalvoria.Core.Views.About
{
    using Services;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ViewModels.About;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoweredByView : BaseContentPage
    {
        #region private memebr

        PoweredByViewModel _viewModel = null;

        #endregion private memebr

        #region ctor
        public PoweredByView()
        {
            InitializeComponent();

            // OnAppearing needs InitializeComponent to have set a PoweredByViewModel as context,
            // since the as-cast gives null otherwise.
            _viewModel = BindingContext as PoweredByViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }
        #endregion ctor

        #region override
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.WebViewUrl = _viewModel._webViewUrl;
                // The binding path is the plain string "WebViewUrl", resolved against the web
                // view's inherited binding context.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.WebViewUrl));
            }
        }
        #endregion override
    }
}
