/*
 * Code-behind for a page without a navigation bar that lists health record views; tapping an
 * element passes its bound item to the view model's navigation command, and the close button runs
 * its cancel command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;

using Jalvoria.Core.Models.HealthRecords;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthRecordViewSelectionView : BaseContentPage
    {
        private HealthRecordViewSelectionViewModel _viewModel;

        public HealthRecordViewSelectionView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            // Read after InitializeComponent so a binding context set in the XAML is present; the
            // as cast gives null for any other type.
            _viewModel = BindingContext as HealthRecordViewSelectionViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void InfiniteListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem removes the row highlight.
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }

        void OnCloseButtonClicked(System.Object sender, System.EventArgs args)
        {
            _viewModel.CancelCommand.Execute(null);
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element's BindingContext is its row item; if it isn't a
            // HealthRecordViewSimple, the command receives null.
            var view = (sender as View).BindingContext as HealthRecordViewSimple;
            _viewModel.NavigateToViewCommand.Execute(view);
        }
    }
}
