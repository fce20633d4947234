/*
 * Shows a web page whose address comes from the view model, after setting an auth cookie on the
 * web view each time the page appears. The page copies the view model's URL into its source
 * property, and a change handler then binds the web view to it. The menu button clears IsLoaded
 * before navigating away.
 */
using System;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ComponentModel = System.ComponentModel;

namespace Jalvoria.Core.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHealthView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        private MyHealthViewModel _viewModel;

        public MyHealthView()
        {
            InitializeComponent();


            // Relies on the XAML having set a MyHealthViewModel as BindingContext; otherwise this
            // is null and the next line throws.
            _viewModel = BindingContext as MyHealthViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before any source is assigned below.
            await CustomWebView.SetAuthCookie();
            
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                // A blank URL leaves the source unset and IsBusy still true.
                if (!string.IsNullOrWhiteSpace(_viewModel.MyHealthUrl))
                {
                    _viewModel.MyHealthSource = _viewModel.MyHealthUrl;
                }
                
            }
            else {
                _viewModel.IsBusy = true;
                _viewModel.MyHealthSource = _viewModel.MyHealthUrl;
                _viewModel.IsBusy = false;
            }
        }

        void _viewModel_PropertyChanged(object sender, ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MyHealthSource" && !string.IsNullOrEmpty(_viewModel.MyHealthSource))
            {
                // The binding is attached only for a non-empty source, so the web view is never
                // bound to an empty address.
                CustomWebView.SetBinding(WebView.SourceProperty, "MyHealthSource");
            }
        }

        private async void MyHealthMenuButton_Clicked(object sender, EventArgs e)
        {
            // Ignores taps while busy, so a double tap cannot navigate twice.
            if (_viewModel.IsBusy)
            {
                return;
            }

            _viewModel.IsBusy = true;
            // Cleared so that returning to this page goes through the first-load branch of
            // OnAppearing.
            _viewModel.IsLoaded = false;
            await NavigationService.NavigateToAsyncByType(typeof(MyHealthMenuViewModel));
            _viewModel.IsBusy = false;
        }
    }
}
