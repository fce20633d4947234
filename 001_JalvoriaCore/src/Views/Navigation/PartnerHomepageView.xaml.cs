/*
 * Sets up the partner home page and decides which logo it shows. The constructor blanks both logos
 * on the bound view model, and every OnAppearing then turns on either the study logo URL from
 * settings or the bundled app logo. An avatar tap opens the profile and login page modally.
 */
using System;
using FFImageLoading.Forms.Args;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartnerHomepageView
    {
        private PartnerHomepageViewModel _viewModel;  
        private static INavigationService _navigationService;
        public PartnerHomepageView ()
        {
            InitializeComponent ();
            // This must come after InitializeComponent, which builds the page from XAML; the view
            // model is read from the binding context it produces.
            _viewModel = BindingContext as PartnerHomepageViewModel;
            // Both logos start hidden and empty, so neither shows until OnAppearing picks one.
            _viewModel.IsInAppLogoVisible = false;
            _viewModel.IsStudyAppLogoVisible = false;
            _viewModel.StudyLogo = string.Empty;
            _viewModel.AppLogo = string.Empty;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetHasNavigationBar(this, false);

            // portrait picture for menu
            var tgr = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tgr.Tapped += Tgr_Tapped;
            avatar.GestureRecognizers.Add(tgr);
        }
        protected override async void OnAppearing()
        {
            // Both conditions must hold, so a study app with the setting off still gets logo.png.
            if (Settings.BasicAppInfoShowSettingLogo && GlobalSetting.Instance.AppIdentifier== AppIdentifiers.StudyApp)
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
        }
        private void Menu_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }

        private async void Tgr_Tapped(object sender, EventArgs e)
        {
            await _navigationService.NavigateToModalAsync<UserLoginProfileViewModel>();
        }
    }
}
