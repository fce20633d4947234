/*
 * Code-behind for an appointments list page that hides the navigation bar and sends taps on list
 * items to its view model for navigation.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    using Models.Generic;
    using ViewModels.HealthRecord;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsListView : BaseContentPage
    {
	    private AppointmentsListViewModel _viewModel;

        public AppointmentsListView()
        {
            InitializeComponent();
            // Read after InitializeComponent, so this is null unless the XAML sets a
            // BindingContext of this view model type.
            _viewModel = BindingContext as AppointmentsListViewModel;
            // Pages pushed on top of this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

	    protected override void OnAppearing()
	    {
		    base.OnAppearing();
	    }

        private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element inherits the appointment item as its BindingContext; any other
            // type casts to null.
            var appointment = (sender as View).BindingContext as CustomDataType1;
            await _viewModel.NavigateAppointmentEditView(appointment);
        }
    }
}
