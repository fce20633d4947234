/*
 * The page takes its AddJournalViewModel from the XAML binding context, hands the view model's
 * delete, save and cancel commands to the page template each time it appears, and points the
 * embedded web view at the journal source once that source is set. Every view-model property
 * change also rechecks whether the template's delete button should show. The delete handler asks
 * for confirmation first.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Views.Templates;

using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddJournalView : BaseContentPage
    {
        private ToolbarItem _toolbarItem;
        private AddJournalViewModel _viewModel;
        public AddJournalView()
        {
            InitializeComponent();
            // InitializeComponent must set a BindingContext of this type, or _viewModel is null
            // and the next line throws.
            _viewModel = BindingContext as AddJournalViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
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

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The binding is attached only once the source holds a non-empty value.
            if (e.PropertyName == nameof(_viewModel.AddJournalSource) && !string.IsNullOrEmpty(_viewModel.AddJournalSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddJournalSource));
            }


            // This runs on every property change, so delete appears once DeleteVisible is true;
            // nothing here hides it again.
            AddDeleteButton();
        }

        private void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
            {
                PageTemplate.ShowDelete = true;
            }
        }

        private async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // IsBusy also acts as a re-entry guard, so taps during the confirmation dialog are
            // ignored.
            if (_viewModel.IsBusy)
            {
                return;
            }
            _viewModel.IsBusy = true;
            bool response = await DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);
            if (response)
            {
                _viewModel.DeleteCommand.Execute(null);
            }
            _viewModel.IsBusy = false;
        }
    }
}
