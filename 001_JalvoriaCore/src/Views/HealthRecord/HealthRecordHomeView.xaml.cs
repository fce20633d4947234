/*
 * Shows a page without a navigation bar, taking its view model from the binding context set in
 * XAML. It binds the web view's source once the view model reports a non-blank cookie-loading
 * source, and passes tapped menu items to the view model's navigation command.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
	public partial class HealthRecordHomeView : BaseContentPage
	{
		HealthRecordHomeViewModel _viewModel;
		public HealthRecordHomeView()
		{
			InitializeComponent();

			// This must follow InitializeComponent, which sets the binding context.
			_viewModel = (BindingContext as HealthRecordHomeViewModel);
			_viewModel.PropertyChanged += _viewModel_PropertyChanged;

			NavigationPage.SetBackButtonTitle(this, string.Empty);
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
		}

		private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(_viewModel.CookiesLoadingSource))
			{
				if (!string.IsNullOrWhiteSpace(_viewModel.CookiesLoadingSource))
				{
					// Only non-blank values get here, so the web view never binds to an empty
					// source.
					CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.CookiesLoadingSource));
				}
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();


		}

		private void InitializekEvent(object sender, EventArgs e)
		{

		}

		void OnTapGestureRecognizerTapped(object sender, EventArgs args)
		{
			// The tapped Grid's binding context supplies the menu item, which is passed as the
			// command parameter.
			var menuItem = (sender as Grid).BindingContext as Helpers.Ui.CustomMenuItem;

			_viewModel.NavigateToViewCommand.Execute(menuItem);

		}
	}
}
