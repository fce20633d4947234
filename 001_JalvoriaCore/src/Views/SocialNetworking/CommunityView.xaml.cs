/*
 * Shows the community view model's content in a web view. The constructor takes the view model
 * from the binding context and listens to its property changes. On each appearance, an auth cookie
 * is set before the first load. A source that becomes non-empty later is bound to the web view.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.SocialNetworking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunityView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        private CommunityViewModel _viewModel;

        public CommunityView()
        {
            InitializeComponent();

            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            _viewModel = this.BindingContext as CommunityViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before Source is assigned, so the page request goes out after the cookie is
            // set.
            await this.CustomWebView.SetAuthCookie();
            // IsLoaded stops a reload on every reappearance. An empty source is left to the
            // property-changed handler.
            if (!_viewModel.IsLoaded && _viewModel.CommunitySource != string.Empty)
            {
                _viewModel.IsBusy = true;
                this.CustomWebView.Source = _viewModel.CommunitySource;
            }
        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CommunityViewModel.CommunitySource) && !string.IsNullOrEmpty(_viewModel.CommunitySource))
            {
                // A binding rather than a one-time assignment, so later source changes reach the
                // web view.
                this.CustomWebView.SetBinding(WebView.SourceProperty, nameof(CommunityViewModel.CommunitySource));
            }
        }
    }
}
