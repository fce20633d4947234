/*
 * Code-behind for a dashboard page that syncs the device each time it appears and sets an auth
 * cookie on an embedded web view. It binds the web view's source only while the view model is not
 * yet loaded. A tap opens a login profile modal, guarded by the view model's IsClicked flag. A
 * ChangeProfilePhoto property change makes the header reload the photo.
 */
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using Xamarin.Forms;
using Jalvoria.Core.Services;
using System.ComponentModel;
using Jalvoria.Core.ViewModels.Profile;

namespace Jalvoria.Core.Views.Dashboard
{
    public partial class TodayFeedView : BaseContentPage
    {
        private TodayFeedViewModel _viewModel;
        /// <summary>
        /// Static, so all instances share it; each constructor call resolves it again.
        /// </summary>
        private static INavigationService _navigationService;

        public TodayFeedView()
        {
            InitializeComponent();

            // Read after InitializeComponent; if the context isn't a TodayFeedViewModel this is
            // null and the subscription below throws.
            _viewModel = BindingContext as TodayFeedViewModel;

            _navigationService = ViewModelLocator.Resolve<INavigationService>();
            
            // Remove title on back button
            NavigationPage.SetBackButtonTitle(this, "");

            NavigationPage.SetHasNavigationBar(this, false);

            appMainTemplate.OnCookiesSet += OnCookiesSet;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        public async void OnCookiesSet(object source, EventArgs e)
        {
          
        }

        protected override async void OnAppearing()
        {
            await _viewModel.InitializeDeviceSync();

            // Awaited before the source is bound, so the cookie is set before the page's first
            // load.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;

                CustomWebView.SetBinding(WebView.SourceProperty, "TimelineSource");
            }

            base.OnAppearing();
        }

      
        private async void Tgr_Tapped(object sender, EventArgs e)
        {
            if (_viewModel.IsClicked)
            {
                return;
            }

            // Set before the await and cleared after it returns, so taps during navigation are
            // ignored.
            _viewModel.IsClicked = true;

            await _navigationService.NavigateToModalAsync<UserLoginProfileViewModel>();

            _viewModel.IsClicked = false;
        }
      
        private async void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChangeProfilePhoto")
            {
                await headerBar.GetProfilePhoto();
            }
        }

    }
}
