/*
 * Code-behind for the shared chart page: it takes its view model from the binding context, watches
 * that model's property changes to bind the web view's source, and on each appearance awaits the
 * web view's cookie setup before raising the busy flag the XAML spinner is bound to.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Viewer;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Viewer
{
    public partial class SharedChartView : BaseContentPage
    {
        ToolbarItem _toolbarItem;
        SharedChartViewModel _viewModel;

        public SharedChartView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which applies the XAML that wires the binding
            // context; a null here would make the next line throw.
            _viewModel = this.BindingContext as SharedChartViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
            // A chart already loaded does not bring the spinner back when the page reappears.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }
        }
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The source is bound only once the address is non-empty, so the web view is never
            // pointed at an empty source.
            if (e.PropertyName == "SharedChartSource" && !string.IsNullOrEmpty(_viewModel.SharedChartSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, "SharedChartSource");
            }
        }
    }
}
