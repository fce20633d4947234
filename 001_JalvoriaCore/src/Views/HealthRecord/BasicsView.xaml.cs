/*
 * Shows the basics health record in a web view, setting an auth cookie on each appearance and
 * wiring the view model's save and cancel commands into the page template.
 */
using System;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class BasicsView : BaseContentPage
    {
        private ToolbarItem _toolbarItem;
        BasicsViewModel _viewModel;

        public BasicsView()
        {
            InitializeComponent();

            _viewModel = BindingContext as BasicsViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first so the cookie exists before the source loads.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                // Skipped once loaded, so reappearing doesn't reload the page.
                CustomWebView.SetBinding(WebView.SourceProperty, "BasicsSource");
            }

            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }
    }
}
