/*
 * Shows health record filters in a web view whose view model comes from the XAML binding context.
 * Each time the page appears it sets an auth cookie and wires the page template's cancel and save
 * buttons to view model commands. When the view model's source changes and a URL exists, the web
 * view's source is bound. Leaving the page broadcasts a filters-updated message.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthRecordFiltersWebView : BaseContentPage
    {
        private HealthRecordFiltersWebViewModel _viewModel;

        public HealthRecordFiltersWebView()
        {
            InitializeComponent();
            _viewModel = BindingContext as HealthRecordFiltersWebViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so the busy flag and button wiring happen only after the cookie is
            // set.
            await CustomWebViewHealthRecordFilters.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }//if

            PageTemplate.CancelCommand = _viewModel.CancelCommand;
            // Save runs the view model's EvalJS rather than a dedicated save command.
            PageTemplate.SaveCommand = _viewModel.EvalJS;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sent on every disappearance, whether the user saved or cancelled.
            MessagingCenter.Send((App)Application.Current, "HealthRecordFiltersUpdated");
        }

        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The binding waits until a URL exists, so the web view never binds to an empty
            // source.
            if (e.PropertyName == nameof(HealthRecordFiltersWebViewModel.HealthRecordFiltersViewSource)
                && !string.IsNullOrEmpty(_viewModel.HealthRecordFiltersViewUrl))
            {
                CustomWebViewHealthRecordFilters.SetBinding(WebView.SourceProperty, nameof(HealthRecordFiltersWebViewModel.HealthRecordFiltersViewSource));
            }//if
        }
    }
}
