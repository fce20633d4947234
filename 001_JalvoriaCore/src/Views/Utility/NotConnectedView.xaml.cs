/*
 * Page shown when the app has no connection: it hides the navigation bar, lets the user quit
 * through a platform-registered close service, or retries by re-running navigation initialization
 * once internet access is reported.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    public partial class NotConnectedView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        private NotConnectedViewModel _viewModel;
        public NotConnectedView()
        {
            InitializeComponent();
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            NavigationPage.SetHasNavigationBar(this, false);
            _viewModel = BindingContext as NotConnectedViewModel;
        }

        private void btnQuitApp_Clicked(object sender, EventArgs e)
        {
            // DependencyService returns null when no platform implementation is registered, so the
            // quit request is then silently skipped.
            var hbMyHelper = DependencyService.Get<ICloseApplication>();
            if (hbMyHelper != null)
            {
                hbMyHelper.QuitApp();
            }
        }

        private async void btnTryAgain_Clicked(object sender, EventArgs e)
        {
            // Only full Internet access counts; states such as ConstrainedInternet or Local leave
            // the user on this page.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }

            await NavigationService.InitializeAsync();
        }
    }
}
