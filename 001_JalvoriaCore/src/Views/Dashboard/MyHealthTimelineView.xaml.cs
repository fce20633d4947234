/*
 * Runs the health timeline page, taking its view model from the XAML binding context and setting
 * the header's visibility from settings each time the page appears. The constructor clears the
 * logo and profile-picture flags. OnAppearing then chooses between a study logo URL and the
 * bundled logo, awaits the auth cookie and raises the busy flag until the view model reports it is
 * loaded. A tap handler opens the profile page modally.
 */
using System;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Dashboard
{
    public partial class MyHealthTimelineView : BaseContentPage
    {
        MyHealthTimelineViewModel _viewModel;
        private static INavigationService _navigationService;

        public MyHealthTimelineView()
        {
            InitializeComponent();

            // The XAML must already set BindingContext to a MyHealthTimelineViewModel, or the cast
            // yields null and the next line throws.
            _viewModel = BindingContext as MyHealthTimelineViewModel;
            _viewModel.IsProfilePicVisible = false;
            _viewModel.IsInAppLogoVisible = false;
            _viewModel.IsStudyAppLogoVisible = false;
            _viewModel.StudyLogo = string.Empty;
            _viewModel.AppLogo = string.Empty;

            // The field is static, so all instances share the service resolved by the most recent
            // constructor.
            _navigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetBackButtonTitle(this, "");

            NavigationPage.SetHasNavigationBar(this, false);

            appMainTemplate.OnCookiesSet += OnCookiesSet;
        }

        public async void OnCookiesSet(object source, System.EventArgs e)
        {

        }


        protected override async void OnAppearing()
        {
            if (Settings.MoreMenuItemMyProfile)
            {
                _viewModel.IsProfilePicVisible = true;
            }
            else
            {
                _viewModel.IsProfilePicVisible = false;
            }
            // The remote study logo is shown only when the setting is on and the app is a study
            // app. Any other combination falls back to the bundled logo.png.
            if (Settings.BasicAppInfoShowSettingLogo && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)
            {
                _viewModel.IsInAppLogoVisible = false;
                _viewModel.IsStudyAppLogoVisible = true;
                _viewModel.StudyLogo = Settings.BasicAppInfoLogoUrl;
            }
            else
            {
                _viewModel.IsInAppLogoVisible = true;
                _viewModel.IsStudyAppLogoVisible = false;
                _viewModel.AppLogo = "logo.png";
            }
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
            // The busy flag is raised only on the first appearances before the view model reports
            // it is loaded, and nothing here clears it.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }
        }

        async void Tgr_Tapped(object sender, System.EventArgs e)
        {
            // The IsClicked flag makes repeat taps return at once while the modal navigation is
            // still being awaited, so only one profile page opens.
            if (_viewModel.IsClicked)
            {
                return;
            }
            _viewModel.IsClicked = true;
            await _navigationService.NavigateToModalAsync<MyProfileViewModel>();
            _viewModel.IsClicked = false;
        }
    }
}
