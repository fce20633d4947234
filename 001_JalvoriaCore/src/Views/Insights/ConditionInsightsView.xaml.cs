/*
 * Code-behind for a page that shows an insight in a web view: on each appearance it sets an auth
 * cookie, then, if not yet loaded, marks the view model busy and copies InsightUrl into
 * InsightSource, whose change handler binds the web view's Source to it.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Insights;

namespace Jalvoria.Core.Views.Insights
{
    public partial class ConditionInsightsView : BaseContentPage
    {
        ConditionInsightsViewModel _viewModel;
        public ConditionInsightsView()
        {
            InitializeComponent();
            // InitializeComponent must leave a ConditionInsightsViewModel as BindingContext, or
            // this cast gives null and the next line throws.
            _viewModel = BindingContext as ConditionInsightsViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first so the cookie exists before any source is set.
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                if (!string.IsNullOrWhiteSpace(_viewModel.InsightUrl))
                {
                    _viewModel.InsightSource = _viewModel.InsightUrl;
                }
            }

        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-empty InsightSource binds the web view; each such change reapplies the
            // binding.
            if (e.PropertyName == nameof(_viewModel.InsightSource) && !string.IsNullOrEmpty(_viewModel.InsightSource))
            {
                this.CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.InsightSource));
            }
        }
    }
}
