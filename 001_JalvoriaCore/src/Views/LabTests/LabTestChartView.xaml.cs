using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.LabTests;

namespace Jalvoria.Core.Views.LabTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabTestChartView : BaseContentPage
    {
        private LabTestChartViewModel _viewModel;

        public LabTestChartView()
		{
			InitializeComponent();

            IsBusy = true;
            // Runs after InitializeComponent so it reads the context that call set up; the as-cast
            // yields null for any other type.
            _viewModel = BindingContext as LabTestChartViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited after base.OnAppearing, so the cookie is set again each time the page
            // appears.
            await CustomWebView.SetAuthCookie();
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The web view's source is bound only after the view model reports a non-empty chart
            // source; each later non-empty change calls SetBinding again, replacing the earlier
            // binding.
            if(e.PropertyName == "LabTestChartSource" &&
               !String.IsNullOrEmpty(_viewModel.LabTestChartSource)) {
                CustomWebView.SetBinding(WebView.SourceProperty, "LabTestChartSource");
            }
        }
    }
}
