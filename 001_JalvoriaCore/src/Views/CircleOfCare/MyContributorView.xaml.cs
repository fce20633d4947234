/*
 * Code-behind for a contributor list page that loads data when first shown and again whenever App
 * sends "OnContributorCreated". It turns row button taps into view model commands that receive the
 * tapped row's UIDataCategory.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.CircleOfCare;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.CircleOfCare
{
	public partial class MyContributorView : BaseContentPage
	{
		MyContributorViewModel _viewModel;

		// Constructor
		public MyContributorView()
		{
			InitializeComponent();
			// This must follow InitializeComponent, because the view model is read from the
			// binding context that call sets up.
			_viewModel = BindingContext as MyContributorViewModel;
			NavigationPage.SetBackButtonTitle(this, "");

			// This reloads on every creation message from App, even while the page is hidden,
			// until OnParentSet removes the subscription.
			MessagingCenter.Subscribe<App>(this, "OnContributorCreated", async (App sender) =>
			{
				await _viewModel.LoadDataAsync();
				return;
			});
		}

		void DeleteContributorButton_Clicked(object sender, EventArgs e)
		{
			var button = sender as VisualElement;
			var model = (button.BindingContext as UIDataCategory);

			// Delete passes only the row's GUID, while edit and options pass the whole row.
			_viewModel.DeleteContributorAccountCommand.Execute(model.GUID);
		}

		void EditContributorButton_Clicked(object sender, EventArgs e)
		{
			var button = sender as VisualElement;
			var model = (button.BindingContext as UIDataCategory);

			_viewModel.EditContributorAccountCommand.Execute(model);
		}

		protected override async void OnAppearing()
		{
			// IsLoaded stops repeat loads when the page reappears. New contributors are picked up
			// through the message instead.
			if (!_viewModel.IsLoaded)
			{
				await _viewModel.LoadDataAsync();
			}

			base.OnAppearing();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();

			// A null parent means the page was removed, so the subscription is dropped to stop
			// further reloads.
			if (Parent == null)
			{
				MessagingCenter.Unsubscribe<App>(this, "OnContributorCreated");
			}
		}

		void InitializekEvent(System.Object sender, System.EventArgs e)
		{
		}

		void More_Tapped(object sender, EventArgs e)
		{
			var grid = sender as Grid;

			var model = grid.BindingContext as UIDataCategory;
			_viewModel.ShowOptionsMenuCommand.Execute(model);
		}
}
}
