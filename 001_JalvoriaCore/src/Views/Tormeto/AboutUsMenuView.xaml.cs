/*
 * Menu page code-behind. A tapped entry hands the UIDataCategory bound to it to the view model's
 * NavigateToViewCommand, and pages pushed from here show an untitled back button.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Tormeto;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Tormeto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsMenuView : BaseContentPage
    {
        AboutUsMenuViewModel _viewModel;

        public AboutUsMenuView()
        {
            InitializeComponent();
            _viewModel = BindingContext as AboutUsMenuViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // A tapped element whose context is not a UIDataCategory yields null, which is still
            // passed to the command.
            var item = ((BindableObject)sender).BindingContext as UIDataCategory;
            _viewModel.NavigateToViewCommand.Execute(item);
        }
    }
}
