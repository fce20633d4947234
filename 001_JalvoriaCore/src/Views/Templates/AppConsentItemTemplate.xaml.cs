/*
 * Shows one app consent entry and, when it is tapped, opens a modal page picked from the consent's
 * URL. A terms-of-use or privacy-policy URL opens its own page, and any other URL opens a generic
 * link page. The user service is resolved once at construction, and the binding context is cached
 * on each change.
 */
using System;

using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Models.Utility;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppConsentItemTemplate : ContentView
    {
        private IUserService _userService;

        private AppConsentViewModel _viewModel;

        public AppConsentItemTemplate()
        {
            InitializeComponent();
            _userService = ViewModelLocator.Resolve<IUserService>();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The as-cast gives null for any context that is not an AppConsentViewModel, while
                // a null context keeps the previous value.
                _viewModel = BindingContext as AppConsentViewModel;
            }
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The consent comes from the tapped view's own binding context.
            AppConsent appConsent = ((View)sender).BindingContext as AppConsent;
            // A null or empty URL makes the tap do nothing.
            if (!string.IsNullOrEmpty(appConsent.ConsentUrl))
            {
                var navService = ViewModelLocator.Resolve<INavigationService>();
                // Case-insensitive substring match, so "Legal/TandC.aspx?id=3" opens terms of use.
                if (appConsent.ConsentUrl.ToLower().Contains("tandc.aspx"))
                {
                    await navService.NavigateToModalAsync<TermsOfUseViewModel>();
                }
                else if (appConsent.ConsentUrl.ToLower().Contains("privacypolicy.aspx"))
                {
                    await navService.NavigateToModalAsync<PrivacyPolicyViewModel>();
                }
                else
                {
                    // Any other URL opens in the generic link page, titled with the consent's
                    // title.
                    CustomLinksParam customLinksParam = new CustomLinksParam
                    {
                        Url = appConsent.ConsentUrl,
                        ViewTitle = appConsent.Title
                    };
                    await navService.NavigateToModalAsync<CustomLinksViewModel>(customLinksParam);
                }
            }
        }
    }
}
