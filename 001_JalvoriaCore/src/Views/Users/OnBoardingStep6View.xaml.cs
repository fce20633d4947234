/*
 * Sets up a page without a navigation bar whose arrow label, when tapped, focuses the option
 * picker so its list opens.
 */
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class OnBoardingStep6View : BaseContentPage
    {
        public OnBoardingStep6View()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private void OptionsArrow_Tapped(object sender, EventArgs e)
        {
            // Focusing a Picker opens its platform selection list.
            OptionPicker.Focus();
        }
    }
}
