/*
 * Code-behind for a contributor edit page: it reads its view model from the binding context set by
 * the XAML, clears list row selection after taps, passes permission switch changes to the view
 * model and flips a tapped item's Selected flag.
 */
using System;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.CircleOfCare;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class EditContributorView : BaseContentPage
    {
        private EditContributorViewModel _viewModel;

        public EditContributorView()
        {
            InitializeComponent();

            // Read after InitializeComponent because the XAML sets BindingContext; any other type
            // leaves this null.
            _viewModel = BindingContext as EditContributorViewModel;
            // Pages pushed from here show an empty back-button title.
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            ((ListView)sender).SelectedItem = null; // de-select the row
        }

        private void PermissionsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            var listSwitch = sender as Jalvoria.Core.Controls.ExtendedListSwitch;

            // Do not execute on view initialization
            if (!String.IsNullOrWhiteSpace(listSwitch.Value))
            {
                // Sends the switch's Value key with its new on/off state.
                _viewModel.ViewChanged(listSwitch.Value, e.Value);
            }
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            UiDataItem item = (sender as VisualElement).BindingContext as UiDataItem;
            // Each tap flips the bound item's selection.
            item.Selected = !item.Selected;
        }
    }
}
