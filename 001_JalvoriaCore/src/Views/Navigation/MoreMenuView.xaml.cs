/*
 * Code-behind for the menu page. The constructor builds the XAML, takes the view model that
 * auto-wiring placed in BindingContext, resolves the navigation service, hides the navigation bar
 * and subscribes to the view model's property changes. A tap on the profile area opens the
 * login/profile screen modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreMenuView : BaseContentPage
    {

        MoreMenuViewModel _viewModel;
        /// <summary>
        /// Static, so all instances share it; each constructor call overwrites it with the resolved
        /// service.
        /// </summary>
        static INavigationService _navigationService;

        public MoreMenuView()
        {
            InitializeComponent();

            // The AutoWireViewModel attribute sets BindingContext during InitializeComponent, so
            // this read must come after that call.
            _viewModel = BindingContext as MoreMenuViewModel;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetHasNavigationBar(this, false);

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        void Menu_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // A tap with no item is ignored; otherwise the selection is cleared so the entry does
            // not stay highlighted.
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }

        async void Tgr_Tapped(object sender, EventArgs e)
        {
            await _navigationService.NavigateToModalAsync<UserLoginProfileViewModel>();
        }

        async void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

		
	}
}
