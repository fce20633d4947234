/*
 * Code-behind for a menu template showing two links of one HomeMenuItem; it keeps the bound item
 * and, on each link click, navigates to that link's view model type through the navigation service
 * from ViewModelLocator.
 */
using System;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TORMETOHomeMenuGroupedItemTemplate
    {
        HomeMenuItem _viewModel;

        /// <summary>
        /// Shared by both link handlers, so a click on either link is ignored while any navigation
        /// is still awaited.
        /// </summary>
        private bool _isBusy;

        public TORMETOHomeMenuGroupedItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged ()
        {
            base.OnBindingContextChanged ();
            // A null context keeps the previous item; a context that is not a HomeMenuItem sets
            // _viewModel to null.
            if (BindingContext != null) {
                _viewModel = BindingContext as HomeMenuItem;
            }
        }

        async void OnLink1Clicked (object sender, EventArgs args)
        {
            if (_isBusy)
                return;

            // Disabled links do nothing and leave the busy flag unset.
            if (_viewModel.ItemEnabled1) {
                _isBusy = true;

                await ViewModelLocator.Resolve<Services.INavigationService> ()
                    .NavigateToAsyncByType (_viewModel.ItemViewModel1);

                _isBusy = false;
            }
        }

        async void OnLink2Clicked (object sender, EventArgs args)
        {
            if (_isBusy)
                return;

            if (_viewModel.ItemEnabled2) {
                _isBusy = true;

                await ViewModelLocator.Resolve<Services.INavigationService> ()
                    .NavigateToAsyncByType (_viewModel.ItemViewModel2);

                _isBusy = false;
            }
        }
    }
}
