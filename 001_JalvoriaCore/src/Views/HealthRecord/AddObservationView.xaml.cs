/*
 * Xamarin.Forms page that shows an observation form in a web view driven by its view model. The
 * constructor takes the view model from the XAML binding context and listens to its property
 * changes, which bind the web view source once a non-empty address arrives and reveal the delete
 * action when allowed. On appearing it sets an auth cookie, marks the view model busy until
 * loaded, and passes its delete, save and cancel commands to the page template.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddObservationView : BaseContentPage
    {
        private ToolbarItem _toolbarItem;
        private AddObservationViewModel _viewModel;

        public AddObservationView()
        {
            InitializeComponent();

            // The binding context comes from the XAML; if it is not this view model type, the cast
            // yields null and the next line throws.
            _viewModel = BindingContext as AddObservationViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            
            NavigationPage.SetBackButtonTitle(this, "");

        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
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
            if(e.PropertyName == nameof(_viewModel.AddObservationSource) && !string.IsNullOrEmpty(_viewModel.AddObservationSource)) 
            {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddObservationSource));
            }
            AddDeleteButton();
        }

        private void AddDeleteButton() 
        {
            // Delete is only ever switched on here, never hidden again.
            if(_viewModel.DeleteVisible) 
            {
                PageTemplate.ShowDelete = true;
            }
        }

        private async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // The busy flag stops repeated taps from opening more confirmation dialogs; it is
            // cleared after the dialog whether or not the user confirmed.
            if (_viewModel.IsBusy)
            {
                return;
            }
            _viewModel.IsBusy = true;

            if (await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
            {
                _viewModel.DeleteCommand.Execute(null);
            }

            _viewModel.IsBusy = false;
        }
    }
}
