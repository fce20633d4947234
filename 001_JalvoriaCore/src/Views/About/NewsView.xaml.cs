/*
 * Code-behind for a news page that takes its view model from the XAML binding context, and on each
 * appearance awaits CustomWebView.SetAuthCookie before binding the web view's source.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoria.Core.ViewModels.About;

namespace Jalvoria.Core.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsView : BaseContentPage
    {
        private NewsViewModel _viewModel;

        public NewsView()
        {
            InitializeComponent();
            // The as-cast yields null if the XAML sets another context type, and OnAppearing would
            // then throw when it reads _viewModel.IsLoaded.
            _viewModel = BindingContext as NewsViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding(WebView.SourceProperty, "NewsSource");
            }
        } 

    }
}
