/*
 * Code-behind for a page that hides its navigation bar, keeps the view model from its binding
 * context, and hands each tapped item to that view model for navigation to an edit view.
 */
using System;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
	public partial class ObservationsListView : BaseContentPage
	{
		private ObservationsListViewModel _viewModel;

		public ObservationsListView()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so any binding context set in the XAML is
			// already in place.
			_viewModel = BindingContext as ObservationsListViewModel;
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetBackButtonTitle(this, "");
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
			// The tapped element's binding context is its list item; if it is not that type, null
			// is passed on.
			var observation = ((VisualElement)sender).BindingContext as CustomDataType1;
			await _viewModel.NavigateObservationEditView(observation);
		}
	}
}
