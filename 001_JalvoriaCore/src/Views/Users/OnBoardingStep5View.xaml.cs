/*
 * Sets up an onboarding page with no navigation bar, reading its binding context as a step-three
 * view model once the XAML has loaded.
 */
using Jalvoria.Core.ViewModels.Users;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class OnBoardingStep5View : BaseContentPage
    {
        OnBoardingStep3ViewModel _viewModel;
        
        public OnBoardingStep5View()
        {
            InitializeComponent();
            // Must follow InitializeComponent; the field is null when the context is unset or of
            // another type.
            _viewModel = (BindingContext as OnBoardingStep3ViewModel);
            // The empty title applies to the back button on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();   
        }

    }
}
