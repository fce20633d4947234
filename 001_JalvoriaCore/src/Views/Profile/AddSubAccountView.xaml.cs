/*
 * Shows the add-sub-account address in a web view, setting an auth cookie on each appearance and
 * binding the source only while the view model is not loaded.
 */
using System;
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddSubAccountView : BaseContentPage
    {
        private AddSubAccountViewModel _viewModel;
        public AddSubAccountView()
        {
            InitializeComponent();
            // Read after InitializeComponent, since the XAML sets the binding context.
            _viewModel = BindingContext as AddSubAccountViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first so the cookie is set before the source is bound and requested.
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.AddSubAccountSource = _viewModel._addSubAccountUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddSubAccountSource));
            }
        }
    }
}
