/*
 * Shows a web-view form for adding a health-record condition, driven by the AddConditionViewModel
 * in the page's binding context. Property changes on the view model bind the web view's source and
 * can reveal the template's delete action. Each appearance sets an auth cookie and then passes the
 * view model's delete, save and cancel commands to the template.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddConditionView : BaseContentPage
    {
        private ToolbarItem _toolbarItem;
        private AddConditionViewModel _viewModel;

        public AddConditionView()
        {
            InitializeComponent();
            // The cast expects InitializeComponent to have left an AddConditionViewModel as
            // BindingContext, because the subscription below uses it.
            _viewModel = BindingContext as AddConditionViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The template receives the commands only after this awaited call completes.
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
            if (e.PropertyName == "AddConditionSource" && !string.IsNullOrEmpty(_viewModel.AddConditionSource))
            {
                // The binding is made only for a non-empty source, so a null or empty value leaves
                // the web view unbound.
                CustomWebView.SetBinding(WebView.SourceProperty, "AddConditionSource");
            }

            // This runs on every property change, whatever the property's name.
            AddDeleteButton();
        }

        private void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
            {
                // The flag is only ever raised here, so the delete action stays shown even if
                // DeleteVisible later turns false.
                PageTemplate.ShowDelete = true;
            }
        }

        private async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // The busy flag blocks a second click while the confirmation dialog is open.
            if (_viewModel.IsBusy)
            {
                return;
            }

            _viewModel.IsBusy = true;

            var shouldDelete = await DisplayAlert(AppResources.StringConfirmation,
                                                     AppResources.StringConfirmDeleteMsg,
                                                     AppResources.StringYes,
                                                     AppResources.StringNo);
                                        
            if (shouldDelete)
            {
                _viewModel.DeleteCommand.Execute(null);
            }

            // The flag is reset whether the user confirmed or declined.
            _viewModel.IsBusy = false;
        }
    }
}
