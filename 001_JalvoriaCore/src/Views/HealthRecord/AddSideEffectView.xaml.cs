/*
 * Shows a side-effect form in a web view backed by the AddSideEffectViewModel that the XAML sets
 * as binding context. When AddSideEffectSource changes to a non-empty value, the web view is bound
 * to it, and every property change rechecks delete visibility. On appearing, the page sets the
 * auth cookie and hands the view model's commands to the page template.
 */
using System;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.ComponentModel;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class AddSideEffectView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        AddSideEffectViewModel _viewModel;
        public AddSideEffectView()
        {
            InitializeComponent();
            // The cast gives null unless the XAML binding context is an AddSideEffectViewModel, so
            // the subscription below depends on that.
            _viewModel = BindingContext as AddSideEffectViewModel;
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

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.AddSideEffectSource) && !string.IsNullOrEmpty(_viewModel.AddSideEffectSource))
            {
                // A null or empty source never reaches the web view.
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddSideEffectSource));
            }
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
            // The busy flag stops a second tap from opening another confirmation. It is cleared
            // here only on No, so after a confirmed delete it stays set.
            if (_viewModel.IsBusy)
                return;

            _viewModel.IsBusy = true;
            var answer = await DisplayAlert(Resx.AppResources.StringConfirmation, Resx.AppResources.StringConfirmDeleteMsg, Resx.AppResources.StringYes, Resx.AppResources.StringNo);
            if (answer)
            {
                _viewModel.DeleteCommand.Execute(null);
            }
            else
            {
                _viewModel.IsBusy = false;
            }
        }
    }
}
