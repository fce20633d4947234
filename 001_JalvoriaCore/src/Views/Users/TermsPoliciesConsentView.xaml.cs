/*
 * Code-behind for a consent page with the navigation bar hidden. Two tap handlers each resolve the
 * navigation service and open the terms-of-use or privacy-policy screen modally. The close tap
 * passes true to the cancel command of the view model captured when the page appears.
 */
using System;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Users
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsPoliciesConsentView : BaseContentPage
    {
        /// <summary>
        /// Assigned only in OnAppearing; stays null if the binding context is not a
        /// TermsPoliciesConsentViewModel.
        /// </summary>
        private TermsPoliciesConsentViewModel _viewModel;

        public TermsPoliciesConsentView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            _viewModel = BindingContext as TermsPoliciesConsentViewModel;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var _navigationService = ViewModelLocator.Resolve<Services.INavigationService>();
            await _navigationService.NavigateToModalAsync<TermsOfUseViewModel>();
        }

        private async void TapGestureRecognizer_Tapped_PrivacyPolicy(object sender, EventArgs e)
        {
            var _navigationService = ViewModelLocator.Resolve<Services.INavigationService>();
            await _navigationService.NavigateToModalAsync<PrivacyPolicyViewModel>();
        }

        private void Tapped_Close(object sender, EventArgs e)
        {
            // Needs OnAppearing to have run with the expected binding context, because _viewModel
            // is null until then.
            _viewModel.CancelCommand.Execute(true);
        }
    }
}
