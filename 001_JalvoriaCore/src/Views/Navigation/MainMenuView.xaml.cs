/*
 * Code-behind for the side menu page: the constructor takes the view model wired up by the XAML,
 * hides the plan labels outside the partner app and watches the view model for URL changes. Each
 * time the page appears, and whenever LoaderPageUrl changes, the hidden one-pixel web view
 * reapplies the sign-in cookie. The logo, photo and plan handlers share the view model's IsClicked
 * flag, so only one navigation runs at a time, and the list handlers clear the selection after
 * each pick.
 */
using System;
using System.ComponentModel;

using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Users;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuView : BaseContentPage
    {
        private MainMenuViewModel _viewModel;
        public ListView MenuListView
        {
            get { return menuListView; }
        }

        public Object FadeInAnimate
        {
            get;
            private set;
        }

        public MainMenuView()
        {
            InitializeComponent();
            // InitializeComponent must run first, because the XAML sets
            // ViewModelLocator.AutoWireViewModel, which supplies the BindingContext read here.
            _viewModel = (BindingContext as MainMenuViewModel);
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            // The plan icon and name only show in the partner app; OnPlanClicked applies the same
            // check, so tapping the still-visible name label does nothing elsewhere.
            if (GlobalSetting.Instance.AppIdentifier != Helpers.AppIdentifiers.JalvoriaPartnerApp)
            {
                PackageIconLabel.IsVisible = false;
                PackageNameLabel.IsVisible = false;
            }

            avatar.GestureRecognizers.Add(new TapGestureRecognizer(OnTap));
        }

        protected override async void OnAppearing()
        {
            // The photo is fetched only while it is missing, so returning to the menu after it has
            // loaded makes no request.
            if (String.IsNullOrWhiteSpace(_viewModel.ProfilePhoto))
            {
                await _viewModel.GetProfilePhoto();
            }

            await CustomWebView.SetAuthCookie();
        }

        private async void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The web view's Source binds to LoaderPageUrl, so a new URL needs the cookie set
            // again.
            if (e.PropertyName == "LoaderPageUrl")
            {
                await CustomWebView.SetAuthCookie();
            }
        }

        private void OnTap(View arg1, object arg2)
        {
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopAsync();
        }

        private void UserMenuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            (sender as ListView).SelectedItem = null;
        }

        private void UserMenuListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            (sender as ListView).SelectedItem = null;
        }

        /// <summary>
        /// The XAML's EventToCommandBehavior also hooks ItemSelected to run NavigateToViewCommand;
        /// this null check skips the second event raised when the selection is cleared.
        /// </summary>
        private void menuListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            (sender as ListView).SelectedItem = null;
        }

        private void menuListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem lets the same entry be tapped again, and the null-item
            // ItemSelected event this raises is dropped by the check there.
            if (e.Item == null)
            {
                return;
            }

            (sender as ListView).SelectedItem = null;
        }

        private async void OnLogoClicked(object sender, EventArgs args)
        {
            // IsClicked stays true while the awaited navigation runs, so repeat taps on the logo,
            // photo or plan return early until it finishes.
            if (_viewModel.IsClicked)
            {
                return;
            }
            _viewModel.IsClicked = true;

            await ViewModelLocator.Resolve<INavigationService>().NavigateToHome();

            _viewModel.IsClicked = false;
        }

        private async void OnProfilePhotoClicked(object sender, EventArgs args)
        {
            if (_viewModel.IsClicked)
            {
                return;
            }

            _viewModel.IsClicked = true;

            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<UploadProfilePhotoViewModel>();

            _viewModel.IsClicked = false;
        }

        private async void OnPlanClicked(object sender, EventArgs args)
        {
            if (_viewModel.IsClicked || GlobalSetting.Instance.AppIdentifier != Jalvoria.Core.Helpers.AppIdentifiers.JalvoriaPartnerApp)
            {
                return;
            }
            _viewModel.IsClicked = true;

            await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<UserAccountPlanViewModel>();

            _viewModel.IsClicked = false;
        }
    }
}
