/*
 * Shows a tracker chart in a web view, binding its source only after the view model supplies a
 * non-empty chart source, and refreshing the web view's auth cookie whenever the page appears.
 */
using System;
using System.CodeDom.Compiler;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    public partial class TrackerChartView : BaseContentPage
    {
        private TrackerChartViewModel _viewModel;
        public TrackerChartView()
        {
            InitializeComponent();
            IsBusy = true;

            // InitializeComponent must set a TrackerChartViewModel as the binding context, because
            // the next line subscribes to it.
            _viewModel = this.BindingContext as TrackerChartViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TrackerChartViewModel.TrackerChartSource) &&
                !string.IsNullOrEmpty(_viewModel.TrackerChartSource))
            {
                // Runs on each qualifying change, and an empty or null chart source never triggers
                // it.
                CustomWebView.SetBinding(WebView.SourceProperty, "TrackerChartSource");
            }
        }
    }
}
