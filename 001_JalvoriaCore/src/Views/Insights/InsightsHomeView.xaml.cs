/*
 * Runs the insights home page. It takes its view model from the page's BindingContext and watches
 * it, so that a non-blank CookiesLoadingSource becomes the source of the embedded web view. Menu
 * taps go to the view model's navigation command.
 */
using UXDivers.Grial;

using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.Resources;
using Jalvoria.Core.ViewModels.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Jalvoria.Core.Views.Insights
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsightsHomeView : BaseContentPage
    { 
        private InsightsHomeViewModel _viewModel;
        public InsightsHomeView() : base()
        {
            InitializeComponent();
            // This read comes after InitializeComponent. If BindingContext is not an
            // InsightsHomeViewModel, _viewModel is null and the subscription below throws.
            _viewModel = BindingContext as InsightsHomeViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.CookiesLoadingSource))
            {
                if (!string.IsNullOrWhiteSpace(_viewModel.CookiesLoadingSource))
                {
                    // The binding is attached only once a non-blank source exists, so the web view
                    // never loads an empty address. The path resolves against the BindingContext
                    // the web view inherits.
                    CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.CookiesLoadingSource));
                }
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void InitializekEvent(object sender, EventArgs e)
        {

        }
        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped view's BindingContext is the menu item. A context of any other type
            // passes null to the command.
            var item = (sender as Xamarin.Forms.View).BindingContext as CustomMenuItem;           
            _viewModel.NavigateToViewCommand.Execute(item);
        }

    }
}
