/*
 * Shows the help website in a web view: each time the page appears it sets an auth cookie, and
 * until the view model reports it loaded, marks it busy and binds the web view to the help URL.
 */
using Jalvoria.Core.ViewModels.Help;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpView : BaseContentPage
    {
        private HelpViewModel _viewModel;

        public HelpView()
        {
            InitializeComponent();
            _viewModel = BindingContext as HelpViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before the source binding so the cookie is set when the help page is first
            // requested.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.HelpViewSource = GlobalSetting.HelpWebsiteUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, "HelpViewSource");
            }
        }
    }
}
