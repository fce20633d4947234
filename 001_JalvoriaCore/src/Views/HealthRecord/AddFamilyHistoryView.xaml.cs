/*
 * A Xamarin.Forms page for adding a family history entry, whose content is shown in a web view.
 * The constructor takes the view model from the binding context set by XAML and subscribes to its
 * property changes. When the source property becomes non-empty, the web view is bound to it, and
 * every change rechecks the delete button. On appearing, the page awaits the web view's cookie
 * setup, then wires the template's delete, save and cancel commands to the view model's.
 */
using System;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord {
    public partial class AddFamilyHistoryView: BaseContentPage {

        private ToolbarItem _toolbarItem;
        private AddFamilyHistoryViewModel _viewModel;

        public AddFamilyHistoryView () {
            InitializeComponent ();
            // InitializeComponent must run first, because the XAML sets the BindingContext.
            _viewModel = BindingContext as AddFamilyHistoryViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle (this, "");
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();

            await CustomWebView.SetAuthCookie ();

            // Only a view model that is not yet loaded is marked busy here.
            if (!_viewModel.IsLoaded) {
                _viewModel.IsBusy = true;
            }

            PageTemplate.DeleteCommand = _viewModel.DeleteCommand;
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void _viewModel_PropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == nameof(_viewModel.AddFamilyHistorySource) && !string.IsNullOrEmpty(_viewModel.AddFamilyHistorySource)) {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddFamilyHistorySource));
            }

            AddDeleteButton ();
        }

        private void AddDeleteButton () {
            // ShowDelete is only ever set to true here and never reset.
            if (_viewModel.DeleteVisible) {
                PageTemplate.ShowDelete = true;
            }
        }

        private async void DeleteButtonItem_Clicked (object sender, EventArgs e) {
            // The busy flag stops repeated taps from opening overlapping confirmations, and it is
            // cleared whichever answer is given.
            if (_viewModel.IsBusy) {
                return;
            }           

            _viewModel.IsBusy = true;

            if (await DisplayAlert (AppResources.StringConfirmation,
                                     AppResources.StringConfirmDeleteMsg,
                                     AppResources.StringYes,
                                     AppResources.StringNo)) {
                _viewModel.DeleteCommand.Execute (null);
            }

            _viewModel.IsBusy = false;
        }
    }
}
