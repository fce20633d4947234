/*
 * Lists the file vault records. A tap on a row hands that row's item to the view model's
 * NavigateToViewCommand, and the page hides its navigation bar.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileVaultListView : BaseContentPage
    {
        FileVaultListViewModel _viewModel;

        public FileVaultListView()
        {
            InitializeComponent();
            // Read after InitializeComponent, once the markup has run, so the tap handler can
            // reach the command.
            _viewModel = BindingContext as FileVaultListViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped view's BindingContext is its row item; anything that is not a
            // CustomDataType1 reaches the command as null.
            var selectedRecord = ((View)sender).BindingContext as CustomDataType1;
            _viewModel.NavigateToViewCommand.Execute(selectedRecord);
        }
    }
}
