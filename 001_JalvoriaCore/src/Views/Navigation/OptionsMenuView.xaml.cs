/*
 * Shows the options menu without a navigation bar. A tap on an entry executes the view model's
 * ViewCommand with that entry's CustomMenuItem.
 */
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionsMenuView : BaseContentPage
    {
        OptionsMenuViewModel _viewModel;

        public OptionsMenuView()
        {
            InitializeComponent();
            _viewModel = BindingContext as OptionsMenuViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The entry comes from the tapped element's BindingContext, and the cast gives null
            // for any other type.
            var item = ((BindableObject)sender).BindingContext as CustomMenuItem;
            _viewModel.ViewCommand.Execute(item);
        }
    }
}
