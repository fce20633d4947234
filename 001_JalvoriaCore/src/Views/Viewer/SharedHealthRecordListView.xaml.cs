/*
 * Shows a shared health record list in a web view whose source binding to
 * SharedHealthRecordListSource is deferred until that property becomes non-empty. On appearance,
 * SetAuthCookie is awaited before the view model's IsBusy is raised, and only while IsLoaded is
 * still false.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Viewer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Viewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SharedHealthRecordListView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        SharedHealthRecordListViewModel _viewModel;
        public SharedHealthRecordListView()
        {
            InitializeComponent();

            // The view model must already be in BindingContext once InitializeComponent returns;
            // otherwise the as-cast yields null and subscribing throws.
            _viewModel = BindingContext as SharedHealthRecordListViewModel;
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
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The string literal must match the view model's property name exactly, or the binding
            // is never applied.
            if (e.PropertyName == "SharedHealthRecordListSource" && !string.IsNullOrEmpty(_viewModel.SharedHealthRecordListSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, "SharedHealthRecordListSource");
            }
        }
    }
}
