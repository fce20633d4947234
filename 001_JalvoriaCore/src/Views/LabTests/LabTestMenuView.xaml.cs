/*
 * Code-behind for a lab-test menu page that hides the navigation bar, takes its view model from
 * the XAML-set binding context, and forwards each tapped item to that view model's navigation
 * command.
 */
using System;
using Acr.UserDialogs;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;
using Rg.Plugins.Popup.Extensions;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.Helpers.Ui;

namespace Jalvoria.Core.Views.LabTests
{
	public partial class LabTestMenuView : BaseContentPage
	{
		private ILabTestService _labTestService;
		private LabTestMenuViewModel _viewModel;

		public LabTestMenuView()
		{
			InitializeComponent();

			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

			// Read after InitializeComponent, because the markup is what assigns the binding
			// context.
			_viewModel = (BindingContext as LabTestMenuViewModel);
			

			_labTestService = ViewModelLocator.Resolve<ILabTestService>();

			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
		}

		void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
			// The tapped element's binding context is the menu entry, passed as the command's
			// parameter.
			var item = (sender as BindableObject).BindingContext as UiDataItem;
			_viewModel.NavigateToViewCommand.Execute(item);
		}
	}
}
