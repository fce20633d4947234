/*
 * Loads a communities page into a web view and opens a category screen modally. On each appearance
 * it sets an auth cookie, then assigns the view model's source unless the view model reports it is
 * already loaded. A shared busy flag blocks repeat button taps while navigation runs.
 */
using System;
using System.Runtime.CompilerServices;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.SocialNetworking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunitiesView
    {
        protected readonly INavigationService NavigationService;

        private CommunitiesViewModel _viewModel;

        public CommunitiesView()
        {
            InitializeComponent();

            NavigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first, so the source is assigned only after the cookie call finishes.
            await CustomWebView.SetAuthCookie();

            _viewModel = BindingContext as CommunitiesViewModel;

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.Source = _viewModel.CommunitiesSource;                
            }
        }

        /// <summary>
        /// Relies on `_viewModel` having been set by `OnAppearing`.
        /// </summary>
        private async void CommunitiesViewByCategoryButton_Clicked(object sender, EventArgs e)
        {
            if (_viewModel.IsBusy) return;

            _viewModel.IsBusy = true;
            await NavigationService.NavigateToModalByType(typeof(CommunitiesByCategoryViewModel));

            _viewModel.IsBusy = false;
        }
    }
}
