/*
 * Backs a grouped home-menu cell with two links. It caches its binding context as a HomeMenuItem,
 * and each link click, if that slot is enabled, asks the navigation service from ViewModelLocator
 * to open the slot's view model type. A busy flag shared by both handlers drops clicks while a
 * navigation is awaited.
 */
using System;
using Jalvoria.Core.ViewModels.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeMenuGroupedItemTemplate : ContentView
    {

        private HomeMenuItem _viewModel;
        private bool _isBusy;

        public HomeMenuGroupedItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A null context is skipped, so the last item stays cached; a context of another
                // type gives null.
                _viewModel = BindingContext as HomeMenuItem;
            }
        }

        private async void OnLink1Clicked(object sender, EventArgs args)
        {
            if (_isBusy) return;

            if (_viewModel.ItemEnabled1)
            {
                _isBusy = true;
                await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(_viewModel.ItemViewModel1);
                _isBusy = false;
            }
        }
        private async void OnLink2Clicked(object sender, EventArgs args)
        {
            if (_isBusy) return;

            if (_viewModel.ItemEnabled2)
            {
                _isBusy = true;
                await ViewModelLocator.Resolve<INavigationService>().NavigateToAsyncByType(_viewModel.ItemViewModel2);
                _isBusy = false;
            }
        }
    }
}
