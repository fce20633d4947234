/*
 * Code-behind for a profile page that hides the navigation bar and forwards photo and close taps
 * to commands on the view model taken from its binding context.
 */
using System;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserLoginProfileView : BaseContentPage
    {
        UserLoginProfileViewModel _viewModel;

        public UserLoginProfileView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Read after InitializeComponent so a binding context set in the XAML is already in
            // place; it is null if the context is another type.
            _viewModel = BindingContext as UserLoginProfileViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void OnProfilePhotoClicked(object sender, EventArgs args)
        {
            _viewModel.NavigateToEditProfilePhotoCommand.Execute(null);
        }

        void Tapped_Close(object sender, EventArgs args)
        {
            // Closing runs the view model's cancel command with no parameter.
            _viewModel.CancelCommand.Execute(null);
        }
    }
}
