/*
 * Code-behind for a page that shows a medicine form in a web view and hands save, cancel and
 * delete to its view model. The constructor takes the view model from the XAML binding context and
 * subscribes to its property changes. When the source URL becomes non-empty, the web view's source
 * is bound to it, and delete visibility is re-checked on every change. On appearing, the page
 * awaits SetAuthCookie before wiring the template's commands.
 */
using Jalvoria.Core.Views.HealthRecord;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Resx;
using System;
using System.ComponentModel;
using Jalvoria.Core.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Helpers;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMedicineView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        private AddMedicineViewModel _viewModel;
        public AddMedicineView()
        {
            InitializeComponent();
            // The cast gives null if the binding context is another type, and the next line then
            // throws.
            _viewModel = BindingContext as AddMedicineViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }
		#region Event Handlers

		protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
            // Only marks the page busy before the first load; nothing here clears it again.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }
            PageTemplate.DeleteCommand = _viewModel.DeleteCommand;
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.AddMedicineSource))
            {
                if (!string.IsNullOrEmpty(_viewModel.AddMedicineSource))
                {
                    CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddMedicineSource));
                }
            }

            // Runs on every property change, and it can only switch ShowDelete on, never off.
            AddDeleteButton();
        }

        void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
            {
                PageTemplate.ShowDelete = true;
            }
        }

        private async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // Ignores taps while the confirmation dialog is open, because IsBusy stays true until
            // the dialog closes.
            if (_viewModel.IsBusy)
                return;
            _viewModel.IsBusy = true;

            if (await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
            {
                _viewModel.DeleteCommand.Execute(null);
            }
            // Reset whether the user confirms or declines.
            _viewModel.IsBusy = false;
        }
        #endregion
    }
}
