/*
 * Hosts a web view for MyDataViewModel, which it takes from the BindingContext set in XAML. Each
 * time the page appears, it awaits an auth cookie on the web view. If the view model is not yet
 * loaded, it then marks it busy, copies its URL into MyDataSource and binds the web view's Source
 * to it.
 */
using System;
using Jalvoria.Core.Models;
using Jalvoria.Core.ViewModels.Profile;
using Polly;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDataView : BaseContentPage
    {
        private readonly MyDataViewModel _viewModel;

        public MyDataView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which sets the BindingContext from XAML.
            _viewModel = BindingContext as MyDataViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The cookie is set before Source is bound, so the first page request can carry it.
            await CustomWebView.SetAuthCookie();

            // This guard keeps the page from reloading each time it reappears.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.MyDataSource = _viewModel._myDataUrl;
                CustomWebView.SetBinding(WebView.SourceProperty, "MyDataSource");
            }
        }
    }
}
