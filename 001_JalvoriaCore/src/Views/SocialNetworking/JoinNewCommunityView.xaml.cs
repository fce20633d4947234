/*
 * Shows a web view of communities to join and opens a modal list of communities by category. On
 * appearing, it sets the auth cookie, then loads the view model's source unless the view model is
 * already loaded. The view model's busy flag, set before loading, also blocks the category button.
 */
using System;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.SocialNetworking
{
    public partial class JoinNewCommunityView : BaseContentPage
    {
        #region Services

        protected readonly INavigationService NavigationService;

        #endregion

        #region Local Variables

        private JoinNewCommunityViewModel _viewModel;

        #endregion

        #region Constructors

        public JoinNewCommunityView()
        {
            InitializeComponent();

            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        #endregion

        #region Bindable and Overrided Methods

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Setting cookies must be before appearing the webview in order
            // for the user to not need to login again.
            await CustomWebView.SetAuthCookie();

            // The binding context must already be a JoinNewCommunityViewModel when the page
            // appears.
            _viewModel = BindingContext as JoinNewCommunityViewModel;

            // Returning to the page keeps the loaded content instead of reloading it.
            if (_viewModel.IsLoaded) return;

            _viewModel.IsBusy = true;

            CustomWebView.Source = _viewModel.CommunitiesSource;
        }

        #endregion

        #region Event Methods

        private async void CommunitiesViewByCategoryButton_Clicked(object sender, EventArgs e)
        {
            // Ignores repeated taps, and taps while the web content is still loading.
            if (_viewModel.IsBusy) return;

            _viewModel.IsBusy = true;

            await NavigationService.NavigateToModalByType(typeof(CommunitiesByCategoryViewModel), null);

            _viewModel.IsBusy = false;
        }

        #endregion
    }
}
