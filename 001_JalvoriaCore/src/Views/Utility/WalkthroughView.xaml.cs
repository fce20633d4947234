/*
 * Shows a modal walkthrough page whose close button records that the walkthrough was closed,
 * starts navigation through a service resolved from the locator, then dismisses itself.
 */
using System;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        public WalkthroughView()
        {
            InitializeComponent();
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }
        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            Settings.WalkThroughScreensIsClosed = true;
            // The flag is stored first, then navigation is initialized, and the modal is popped
            // only after that awaited call finishes.
            await NavigationService.InitializeAsync();
            await Navigation.PopModalAsync();
        }
    }
}
