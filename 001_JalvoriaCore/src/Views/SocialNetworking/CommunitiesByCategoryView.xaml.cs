/*
 * Shows a view model's page in a web view, setting the auth cookie on every appearance and loading
 * the page only while the view model reports it is not loaded.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Jalvoria.Core.Views.Templates;

namespace Jalvoria.Core.Views.SocialNetworking
{
    public partial class CommunitiesByCategoryView : BaseContentPage
    {
        #region PROPERTIES

        protected readonly INavigationService NavigationService;

        private CommunitiesByCategoryViewModel _viewModel;

        #endregion
        #region CONSTRUCTOR

        public CommunitiesByCategoryView()
        {
            InitializeComponent();
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            // Read after InitializeComponent, so any binding context the markup assigns is already
            // in place.
            _viewModel = (BindingContext as CommunitiesByCategoryViewModel);
        }

        #endregion
        #region METHODS

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before Source is assigned so the first page request can carry the cookie.
            await CustomWebView.SetAuthCookie();
            // Skips reloading when the page reappears after a completed load.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.Source = _viewModel.CommunitiesByCatetorySource;
            }
        }
        #endregion
    }
}
