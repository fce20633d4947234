/*
 * Hosts the add-contributor web page in a web view: each appearance sets the auth cookie, binds
 * the view model's URL until it reports loaded, and wires the template's save and cancel buttons
 * to its commands.
 */
using Jalvoria.Core.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddContributorView : BaseContentPage
    {
        private AddContributorViewModel _viewModel;

        public AddContributorView()
        {
            InitializeComponent();
            // Read after InitializeComponent, which supplies the binding context.
            _viewModel = BindingContext as AddContributorViewModel;
            NavigationPage.SetBackButtonTitle (this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first so the page request carries the cookie.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.AddContributorSource = _viewModel._addContributorUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.AddContributorSource));
            }

            // Reassigned on every appearance.
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
