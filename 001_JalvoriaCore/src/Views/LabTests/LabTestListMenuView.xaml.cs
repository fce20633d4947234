/*
 * Code-behind for a lab test menu page that hides the navigation bar, takes its view model from
 * the XAML-assigned binding context, and passes each tapped item to that view model's selection
 * handler.
 */
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.LabTests;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.LabTests
{
	public partial class LabTestListMenuView : BaseContentPage
	{
		private LabTestListMenuViewModel _viewModel;
		
		public LabTestListMenuView()
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");

			// Depends on InitializeComponent having set the binding context; if it is another
			// type, the cast gives null.
			_viewModel = BindingContext as LabTestListMenuViewModel;			
			NavigationPage.SetHasNavigationBar(this, false);
		}

		private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
			var view = sender as VisualElement;
			// The tapped element inherits the list item as its binding context.
			var item = view.BindingContext as UiDataItem;

			await _viewModel.ProcessLabTestSelection(item);			
		}
	}
}
