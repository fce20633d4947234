/*
 * Displays one home menu entry and, when its first link is clicked and that link is enabled,
 * navigates to the entry's first view model through the resolved navigation service.
 */
using System;

using Xamarin.Forms;

using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;

namespace Jalvoria.Core.Views.Templates
{
    public partial class HomeMenuItemTemplate : ContentView
    {
        /// <summary>
        /// Set from the binding context; stays null if the context is not a HomeMenuItem.
        /// </summary>
        private HomeMenuItem _viewModel;

        public HomeMenuItemTemplate()
        {
            InitializeComponent();
        }

        private async void OnLink1Clicked(object sender, System.EventArgs args)
        {
            if (_viewModel.ItemEnabled1)
            {
                await ViewModelLocator.Resolve<Jalvoria.Core.Services.INavigationService>().NavigateToAsyncByType(_viewModel.ItemViewModel1);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context leaves the previously cached item in place.
            if (this.BindingContext != null)
            {
                _viewModel = this.BindingContext as HomeMenuItem;
            }
        }
    }
}
