/*
 * Hosts the friends page in a web view: on every appearance it sets the auth cookie, then binds
 * the view's source to the friends URL while the view model is not loaded.
 */
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FriendsView : BaseContentPage
    {
        private FriendsViewModel _viewModel;
        public FriendsView()
        {
            InitializeComponent();
            // The cast leaves this null if the binding context is not a FriendsViewModel.
            _viewModel = BindingContext as FriendsViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first so the cookie is set before any source is bound.
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.FriendsSource = _viewModel._friendsUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.FriendsSource));
            }
        }
    }
}
