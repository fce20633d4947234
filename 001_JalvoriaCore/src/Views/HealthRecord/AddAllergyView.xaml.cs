/*
 * Hosts the add-allergy web page, taking its view model from the binding context that
 * InitializeComponent sets. The view model's property changes point the web view at a non-empty
 * source and reveal the delete option. Appearing sets the web view's auth cookie before the
 * template buttons get the view model's commands.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class AddAllergyView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        AddAllergyViewModel _viewModel;

        public AddAllergyView()
        {
            InitializeComponent();

            // BindingContext must already be an AddAllergyViewModel here, because the next line
            // dereferences the result.
            _viewModel = BindingContext as AddAllergyViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this,"");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }

            // These run only after the cookie await finishes, so the template buttons are wired
            // late on each appearance.
            PageTemplate.DeleteCommand = _viewModel.DeleteCommand;
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AddAllergySource" && !string.IsNullOrEmpty(_viewModel.AddAllergySource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, "AddAllergySource");
            }

            // This runs for every property change, not only AddAllergySource.
            AddDeleteButton();
        }

        private void AddDeleteButton()
        {
            // This only turns delete on and never hides it again.
            if (_viewModel.DeleteVisible)
            {
                PageTemplate.ShowDelete = true;
            }
        }

        async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // Blocks a second tap while a confirmation or earlier operation is pending.
            if (_viewModel.IsBusy)
                return;

            {
                _viewModel.IsBusy = true;

                if (await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
                    _viewModel.DeleteCommand.Execute(null);

                // Busy is cleared whether the user confirmed or declined.
                _viewModel.IsBusy = false;
            }
        }
    }
}
