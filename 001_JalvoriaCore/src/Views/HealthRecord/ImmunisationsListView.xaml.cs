/*
 * Code-behind for a list page that hides the navigation bar and forwards each tapped row's bound
 * CustomDataType1 item to the view model for edit navigation.
 */
using System;
using Jalvoria.Core.Converters;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Helpers.Fonts;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class ImmunisationsListView : BaseContentPage
    {
        private ImmunisationsListViewModel _viewModel;
        public ImmunisationsListView()
        {
            InitializeComponent();
            // Read after InitializeComponent so the BindingContext set by the XAML is already
            // present.
            _viewModel = BindingContext as ImmunisationsListViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element inherits the row's item as its BindingContext.
            CustomDataType1 item = ((VisualElement)sender).BindingContext as CustomDataType1;
            await _viewModel.NavigateImmunisationEditView(item);
        }
    }
}
