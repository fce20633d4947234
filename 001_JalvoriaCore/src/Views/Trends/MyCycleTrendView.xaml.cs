/*
 * Shows the cycle trend page in a web view, which gets its auth cookie on every appearance and its
 * source binding only while the view model is not yet loaded.
 */
using Jalvoria.Core.ViewModels.Trends;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyCycleTrendView : BaseContentPage
    {

        private MyCycleTrendViewModel _viewModel;
        public MyCycleTrendView()
        {
            InitializeComponent();
            _viewModel = BindingContext as MyCycleTrendViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing(); 
            // Awaited first, so the cookie is set before the source binding starts a load.
            await CustomWebView.SetAuthCookie();
            if(!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty,"MyCycleTrendSource");
            }
        }
    }
}
