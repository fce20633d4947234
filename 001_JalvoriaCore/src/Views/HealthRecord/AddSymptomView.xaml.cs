/*
 * Xamarin.Forms page that shows a symptom-entry web view driven by the AddSymptomViewModel taken
 * from its XAML binding context. On appearing it sets an auth cookie on the web view, marks the
 * model busy until it is loaded, and gives the model's delete, save and cancel commands to the
 * page template. Model property changes bind the web view source once it is non-empty and reveal
 * the delete action when the model allows it.
 */
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using Jalvoria.Core.Resx;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddSymptomView : BaseContentPage
    {
        private ToolbarItem _toolbarItem;
        private AddSymptomViewModel _viewModel;
        public AddSymptomView()
        {
            InitializeComponent();
            // The XAML must set an AddSymptomViewModel as BindingContext; otherwise the cast gives
            // null and the subscription below throws.
            _viewModel = BindingContext as AddSymptomViewModel;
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
        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == nameof(AddSymptomViewModel.AddSymptomSource) && !string.IsNullOrEmpty(_viewModel.AddSymptomSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(AddSymptomViewModel.AddSymptomSource));
            }

            // This runs on every property change, and it can only switch delete on, never off.
            AddDeleteButton();
        }

        private void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
            {
                PageTemplate.ShowDelete = true;
            }
        }

        async void DeleteButtonItem_Clicked(System.Object sender, EventArgs e)
        {
            // This guard stops a second confirmation while one is pending; the flag is cleared
            // after the prompt whether or not the delete ran.
            if (_viewModel.IsBusy)
                return;

            _viewModel.IsBusy = true;

            var promptResult = await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

            if(promptResult)
            {
                _viewModel.DeleteCommand.Execute(null);
            }

            _viewModel.IsBusy = false;
        }
    }
}
