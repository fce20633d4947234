/*
 * Code-behind for a page that takes its view model from the binding context set by the XAML and
 * watches it for property changes. Once the cookie loading source becomes non-blank, it binds the
 * web view's source to it. Taps on menu items are passed to the view model's navigation command.
 */
using Jalvoria.Core.ViewModels.SocialNetworking;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.SocialNetworking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunitiesHomeView : BaseContentPage
    {
        private CommunitiesHomeViewModel _viewModel;

        public CommunitiesHomeView()
        {
            InitializeComponent();

            // The binding context must already be a CommunitiesHomeViewModel after
            // InitializeComponent, or the subscription below fails on null.
            _viewModel = this.BindingContext as CommunitiesHomeViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CookiesLoadingSource" && !string.IsNullOrWhiteSpace(_viewModel.CookiesLoadingSource))
            {
                // The web view gets no source binding until the value is non-blank.
                CustomWebView.SetBinding(WebView.SourceProperty, "CookiesLoadingSource");
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        private void InitializekEvent(object sender, EventArgs e)
        {

        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // If the tapped view's binding context is not a CustomMenuItem, item is null and null
            // is passed to the command.
            var item = (sender as View).BindingContext as Helpers.Ui.CustomMenuItem;
            _viewModel.NavigateToViewCommand.Execute(item);
        }
    }
}
