/*
 * Walkthrough screen whose view model gets two callbacks: one advances to the next child page and
 * one closes the walkthrough, which sets a settings flag and re-initialises navigation; each page
 * change plays the new page's entry animation.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughMainView
    {
        protected readonly INavigationService NavigationService;

        public WalkthroughMainView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = new WalkthroughMainViewModel(async () => await Close(),
            async () => await GoToStep());
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        async Task GoToStep()
        {
            var index = Children.IndexOf(CurrentPage);

            var newPage = 0;
            // With three children, index 0 or 1 moves forward, while index 2 is the last page, so
            // advancing closes instead.
            if (index < Children.Count - 1)
            {
                newPage = index + 1;
                CurrentPage = Children[newPage];
            }
            else
            {
                await Close();
            }
        }

        async Task Close()
        {
            // The flag is set before navigation re-initialises.
            Settings.WalkThroughScreensIsClosed = true;
            await NavigationService.InitializeAsync();
        }

        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // Each current page must be a WalkthroughFlatStepItemTemplate, or this cast throws.
            await ((Views.Templates.WalkthroughFlatStepItemTemplate)this.CurrentPage).AnimateIn();
        }
    }
}
