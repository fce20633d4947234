/*
 * Hosts a web view whose source is bound to the view model's chart source once that source is
 * non-empty, and sets an auth cookie on the web view each time the page appears.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Trends;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    public partial class MyChartsDetailView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        MyChartsDetailViewModel _viewModel;

        public MyChartsDetailView()
        {
            InitializeComponent();
            // The XAML must supply a MyChartsDetailViewModel as BindingContext, since the next
            // line subscribes without a null check.
            _viewModel = BindingContext as MyChartsDetailViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                // Runs only after the cookie await finishes, and only until the view model reports
                // it is loaded.
                _viewModel.IsBusy = true;
            }
        }

        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Binding waits for a non-empty source, so the web view never receives an empty or
            // null address.
            if (e.PropertyName == "MyChartsViewSource" && !string.IsNullOrEmpty(_viewModel.MyChartsViewSource))
            {
                // Binding MyChartsViewSource
                CustomWebView.SetBinding(WebView.SourceProperty, "MyChartsViewSource");
            }
            
        }

    }
}
