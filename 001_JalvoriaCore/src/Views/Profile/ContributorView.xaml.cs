/*
 * Shows a contributor web page from the view model's URL. On each appearance it awaits the web
 * view's cookie call, then, while the view model is not loaded, marks it busy and binds the web
 * view's source to the URL.
 */
using Jalvoria.Core.Behaviors;
using Jalvoria.Core.ViewModels.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ContributorView : BaseContentPage
    {
        ContributorViewModel _viewModel;
        public ContributorView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets the binding context; a context of any
            // other type gives null.
            _viewModel = BindingContext as ContributorViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited first, so this call finishes before any source is bound.
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.ContributorSource = _viewModel._contributorUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, (nameof(_viewModel.ContributorSource)));
            }
        }

    }
}
