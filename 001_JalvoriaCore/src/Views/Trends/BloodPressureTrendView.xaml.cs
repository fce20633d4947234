/*
 * Shows a blood pressure trend in a web view, setting an auth cookie on each appearance and
 * binding the page source only while the view model is not yet loaded.
 */
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Trends;
using System;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BloodPressureTrendView : BaseContentPage
    {
        BloodPressureTrendViewModel _viewModel;

        public BloodPressureTrendView()
        {
            InitializeComponent();
            _viewModel = BindingContext as BloodPressureTrendViewModel;
            NavigationPage.SetBackButtonTitle(this, "");

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited first so the cookie exists before the binding below supplies the source.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty, "BloodPressureTrendSource");
            }
        }
    }
}
