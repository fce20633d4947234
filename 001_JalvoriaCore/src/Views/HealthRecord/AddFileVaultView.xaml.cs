/*
 * Shows a web view for adding a vault file and passes the page template's delete, save and cancel
 * actions to the view model taken from the XAML binding context. View model property changes bind
 * the web view's source once a non-empty source arrives, and can reveal the delete button.
 */
using System;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFileVaultView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        AddFileVaultViewModel _viewModel;

        public AddFileVaultView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets the binding context from the XAML.
            _viewModel = BindingContext as AddFileVaultViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first, so the auth cookie is set before commands are handed to the template.
            await CustomWebView.SetAuthCookie(); 

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }

            PageTemplate.DeleteCommand = _viewModel.DeleteCommand;            
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;

        }

        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(AddFileVaultViewModel.AddFileVaultSource) && !string.IsNullOrEmpty(_viewModel.AddFileVaultSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(AddFileVaultViewModel.AddFileVaultSource));
            }

            // Runs on every property change; it only ever shows the delete button, never hides it.
            AddDeleteButton();
        }


        void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
            {
                PageTemplate.ShowDelete = true;
            }
        }

        async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // Stops a second confirmation dialog while one is open or the view model is busy.
            if (_viewModel.IsBusy)
                return;

            _viewModel.IsBusy = true;

            if (await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
            {
                _viewModel.DeleteCommand.Execute(null);
            }

            // Cleared whether or not the user confirmed.
            _viewModel.IsBusy = false;
        }        
    }
}
