/*
 * Code-behind that hides the navigation bar and lets a tap on the arrow label open the option
 * picker.
 */
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class OnBoardingStep7View : BaseContentPage
    {
        public OnBoardingStep7View()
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
            // Focusing the picker opens its list of options.
            OptionPicker.Focus();
        }
    }
}
