/*
 * Shows a tracker goal in a web view. The constructor takes the view model from the binding
 * context and listens for its property changes. Each time the page appears, an auth cookie is set
 * on the web view. The web view's source is bound to TrackerGoalSource only once that property
 * holds a non-empty value.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.Views.Templates;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerGoalView : BaseContentPage
    {
        TrackerGoalViewModel _viewModel;
        public TrackerGoalView()
        {
            InitializeComponent();
            IsBusy = true;
            // The binding context has to be a TrackerGoalViewModel after InitializeComponent,
            // because a failed cast leaves null and the subscription below would throw.
            _viewModel = BindingContext as TrackerGoalViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");            
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();            

            // This runs on every appearance, not only the first, so the cookie is set again
            // whenever the page is shown.
            await CustomWebView.SetAuthCookie();
        }
        
        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The binding is applied only after the source holds text, so the web view is never
            // bound to an empty address.
            if (e.PropertyName == "TrackerGoalSource" && !String.IsNullOrEmpty(_viewModel.TrackerGoalSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, "TrackerGoalSource");
            }
        }
    }
}
