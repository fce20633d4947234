/*
 * Shows terms of use in a modal page: on first appearance it binds the web view source through the
 * view model, and shows a progress bar during each web navigation.
 */
using Jalvoria.Core.ViewModels.Users;
using System;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Users
{
    public partial class TermsOfUseView : BaseContentPage
    {
        private TermsOfUseViewModel _viewModel;

        public TermsOfUseView()
        {
            InitializeComponent();
            // Read after InitializeComponent, which sets the binding context; the field is null if
            // that context is another type.
            _viewModel = BindingContext as TermsOfUseViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                // Bound only while not loaded, so later appearances skip this binding.
                CustomWebView.SetBinding(WebView.SourceProperty, "TAndCSource");
            }

            await progress.ProgressTo(1, 900, Easing.SpringIn);
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        private void TermsWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            progress.IsVisible = true;
        }

        private void TermsWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            progress.IsVisible = false;
        }
    }
}
