/*
 * A full-screen welcome page that blanks both logos on its view model when built, then, on close,
 * saves the current login token as the walkthrough token and restarts navigation through the
 * resolved navigation service.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Base;
using Plugin.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using UXDivers.Grial;
using Jalvoria.Core.Views.Templates;
using Jalvoria.Core.ViewModels.Utility;

namespace Jalvoria.Core.Views.Utility
{
    public partial class StudyWelcomeView : BaseContentPage
	{
        #region Fields
        protected readonly INavigationService NavigationService;

        StudyWelcomeViewModel _viewModel;

        #endregion

        #region Construction

        public StudyWelcomeView ()
		{
			InitializeComponent ();

            // The binding context must already be a StudyWelcomeViewModel once InitializeComponent
            // returns; otherwise the cast yields null and the assignments below throw.
            _viewModel = BindingContext as StudyWelcomeViewModel;
            _viewModel.IsInAppLogoVisible = false;
            _viewModel.IsStudyAppLogoVisible = false;
            _viewModel.StudyLogo = string.Empty;
            _viewModel.AppLogo = string.Empty;

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
		}

        public static bool IsPageInNavigationStack<TPage>(INavigation navigation) where TPage : Page
        {
            // Only the page directly beneath the top is checked: with a stack of A, B, C (count 3)
            // it tests index 1, B; a one-page stack returns false.
            if (navigation.NavigationStack.Count > 1 && navigation.NavigationStack[navigation.NavigationStack.Count - 2] is TPage)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Lifecycle
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        #endregion


        #region Events Handlers

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            // The token is stored before navigation restarts.
            Settings.WalkThroughScreensToken = GlobalSetting.UserLoginToken;

            await NavigationService.InitializeAsync();
        }

        #endregion
    }
}
