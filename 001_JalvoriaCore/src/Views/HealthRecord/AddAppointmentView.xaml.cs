/*
 * Code-behind for an appointment page built around a web view. The constructor takes the view
 * model from the BindingContext and subscribes to its property changes. Each appearance sets an
 * auth cookie on the web view, marks the view model busy until it is loaded, and passes its
 * delete, save and cancel commands to the page template. Property changes bind the web view's
 * source and can reveal the delete button.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Views.Templates;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class AddAppointmentView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        AddAppointmentViewModel _viewModel;

        public AddAppointmentView() : base()
        {
            InitializeComponent();

            // The cast yields null if the BindingContext is not an AddAppointmentViewModel, and
            // the subscription on the next line would then throw.
            _viewModel = BindingContext as AddAppointmentViewModel;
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
            if (e.PropertyName == nameof(AddAppointmentViewModel.AddAppointmentSource) && !string.IsNullOrEmpty(_viewModel.AddAppointmentSource))
            {
                // A binding rather than a one-off assignment lets later source changes reach the
                // web view.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(AddAppointmentViewModel.AddAppointmentSource));
            }

            // This runs on every property change. ShowDelete is only ever set to true, never
            // cleared.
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
            // IsBusy stops a second delete prompt while the first is still open. It is reset
            // whatever the user answers.
            if (_viewModel.IsBusy) return;

            _viewModel.IsBusy = true;

            bool answer = await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

            if (answer)
            {
                _viewModel.DeleteCommand.Execute(null);
            }

            _viewModel.IsBusy = false;
        }
    }
}
