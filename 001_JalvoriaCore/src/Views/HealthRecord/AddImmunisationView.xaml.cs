/*
 * Hosts a page whose content is a web view pointed at an immunisation-entry source supplied by the
 * view model. The constructor takes the view model from the binding context set in XAML and
 * listens to its property changes, which bind the web view and reveal the delete button. On
 * appearing, SetAuthCookie is awaited before the page template's delete, save and cancel commands
 * are wired to the view model. A delete handler asks for confirmation while holding IsBusy.
 */
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddImmunisationView : BaseContentPage
    {
        private AddImmunisationViewModel _viewModel;
        private ToolbarItem _toolbarItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddImmunisationView"/> class.
        /// </summary>
        public AddImmunisationView()
        {
            InitializeComponent();

            // BindingContext must already be an AddImmunisationViewModel after
            // InitializeComponent, or _viewModel is null and the next line throws.
            _viewModel = BindingContext as AddImmunisationViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            // No need to display page title on Navigation bar 
            NavigationPage.SetBackButtonTitle(this, "");
        }

        /// <summary>
        /// On Appearing override.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so the busy flag and command wiring below happen only after the
            // cookie call finishes.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
                _viewModel.IsBusy = true;

            PageTemplate.DeleteCommand = _viewModel.DeleteCommand;
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the immunisation source is set then bind the web view to it
            if (e.PropertyName == nameof(_viewModel.AddImmunisationSource) && !string.IsNullOrEmpty(_viewModel.AddImmunisationSource))
            {
                // Empty sources are skipped, so the binding is only made once a non-empty source
                // exists.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddImmunisationSource));
            }

            // Runs for every property change, and ShowDelete is only ever set to true, never
            // reset.
            AddDeleteButton();
        }

        private void AddDeleteButton()
        {
            if (_viewModel.DeleteVisible)
                PageTemplate.ShowDelete = true;
        }

        private async void DeleteButtonItem_Clicked(object sender, EventArgs e)
        {
            // Stops a second tap from opening another alert while one is pending, and IsBusy is
            // cleared afterwards whichever answer is chosen.
            if (_viewModel.IsBusy)
                return;

            _viewModel.IsBusy = true;

            var confirmDelete = await DisplayAlert(AppResources.StringConfirmation,
                AppResources.StringConfirmDeleteMsg, AppResources.StringYes,
                AppResources.StringNo);

            if (confirmDelete)
                _viewModel.DeleteCommand.Execute(null);

            _viewModel.IsBusy = false;
        }
    }
}
