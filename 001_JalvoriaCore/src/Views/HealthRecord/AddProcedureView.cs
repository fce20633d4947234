/*
 * Page for adding a health-record procedure, whose view model comes from the XAML binding context.
 * When the model's source property becomes non-empty, the web view is bound to it. Any property
 * change may reveal the delete button. On appearing, the page sets an auth cookie, marks an
 * unloaded model busy, and passes the model's delete, save and cancel commands to the page
 * template.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddProcedureView : BaseContentPage
	{
		ToolbarItem _toolbarItem;
		AddProcedureViewModel _viewModel;

		public AddProcedureView()
		{
			InitializeComponent();
			// If the binding context is not this view model type, the cast yields null and the
			// next line throws.
			_viewModel = BindingContext as AddProcedureViewModel;
			_viewModel.PropertyChanged += _viewModel_PropertyChanged;

			NavigationPage.SetBackButtonTitle(this, "");
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();

			// The template commands are assigned only after this awaited call finishes.
			await CustomWebView.SetAuthCookie();

			//Trigger initial update behavior
			if (!_viewModel.IsLoaded)
			{
				_viewModel.IsBusy = true;
			}

			PageTemplate.DeleteCommand = _viewModel.DeleteCommand;
			PageTemplate.SaveCommand = _viewModel.SaveCommand;
			PageTemplate.CancelCommand = _viewModel.CancelCommand;
		}

		void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The binding waits for a non-empty source, so the web view's first navigation has an
			// address.
			if (e.PropertyName == "AddProcedureSource" && !string.IsNullOrEmpty(_viewModel.AddProcedureSource))
            {
                //Cause Webview to do initial Navigation
                CustomWebView.SetBinding(WebView.SourceProperty, "AddProcedureSource");
            }
			// Runs on every property change; this code can show the delete button but never hides
			// it.
			AddDeleteButton();
		}

        void AddDeleteButton()
		{
			if(_viewModel.DeleteVisible)
			{
				PageTemplate.ShowDelete = true;
			}
		}


		async void DeleteButtonItem_Clicked(object sender, EventArgs e)
		{
			// IsBusy blocks a second delete while the confirmation is open, and it is cleared
			// whether or not deletion ran.
			if (_viewModel.IsBusy)
				return;

			_viewModel.IsBusy = true;

			if ((await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo)))
			{
				_viewModel.DeleteCommand.Execute(null);
			}

			_viewModel.IsBusy = false;
		}
	}
}
