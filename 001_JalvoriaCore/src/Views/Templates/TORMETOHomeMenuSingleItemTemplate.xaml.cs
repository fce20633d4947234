/*
 * A menu cell that caches its bound HomeMenuItem and, on a link click, navigates to that item's
 * first view model type when the item enables it.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TORMETOHomeMenuSingleItemTemplate : ContentView
    {
        /// <summary>
        /// Set from BindingContext with an "as" cast, so a context that is not a HomeMenuItem
        /// stores null here.
        /// </summary>
        HomeMenuItem _viewModel = null;


        public TORMETOHomeMenuSingleItemTemplate()
        {
            InitializeComponent();
        }

        private async void OnLink1Clicked(object sender, EventArgs args)
        {
            // The navigation service is resolved from the locator on every click, and disabled
            // items do nothing.
            if (_viewModel.ItemEnabled1) await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(_viewModel.ItemViewModel1);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context leaves the previously cached item in place.
            if (BindingContext != null)
            {
                _viewModel = BindingContext as HomeMenuItem;
            }
        }
    }
}
