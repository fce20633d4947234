/*
 * Shows a shared document in a web view whose source binding to the view model's
 * SharedDocumentSource is applied only once that string is non-empty. Each time the page appears,
 * the web view's SetAuthCookie is awaited first.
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
    public partial class SharedDocumentView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        SharedDocumentViewModel _viewModel;
        public SharedDocumentView()
        {   
            InitializeComponent();

            // The view model comes from BindingContext after InitializeComponent; if it is not a
            // SharedDocumentViewModel, the cast gives null and the next line throws.
            _viewModel = BindingContext as SharedDocumentViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebView.SetAuthCookie();

            // Runs only after the awaited cookie call, so IsBusy is set only if loading has not
            // yet finished.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Null or empty values are skipped, and each later non-empty change applies the same
            // binding again.
            if (e.PropertyName == "SharedDocumentSource" && !string.IsNullOrEmpty(_viewModel.SharedDocumentSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, "SharedDocumentSource");
            }
        }
    }
}
