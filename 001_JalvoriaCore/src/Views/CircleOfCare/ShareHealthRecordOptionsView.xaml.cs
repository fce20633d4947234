/*
 * Code-behind for a popup that lists share options. A tap on a row reads that row's menu item and
 * passes it to the view model's navigation command.
 */
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class ShareHealthRecordOptionsView : PopupPage
    {
        CircleOfCareHomeViewModel _viewModel;
        public ShareHealthRecordOptionsView()
        {
            InitializeComponent();
            // Read once, right after InitializeComponent; a BindingContext set later is not picked
            // up here.
            _viewModel = BindingContext as CircleOfCareHomeViewModel;
            NavigationPage.SetBackButtonTitle(this, "");

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void InitializekEvent(object sender, EventArgs e)
        {

        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {

            // The sender's BindingContext is the item its row was built from; a non-CustomMenuItem
            // yields null.
            var element = (VisualElement)sender;
            var menuItem = element.BindingContext as CustomMenuItem;
            _viewModel.NavigateToViewCommand.Execute(menuItem);
        }
    }
}
