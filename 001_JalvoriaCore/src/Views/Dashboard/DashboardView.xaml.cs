/*
 * Shows a dashboard whose embedded web view gets an auth cookie each time the page appears, loads
 * the view model's menu source while the view model's IsLoaded is false, and navigates to the menu
 * view model on button tap.
 */
using System;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        private DashboardViewModel _viewModel;
        public DashboardView()
        {
            InitializeComponent();
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before Source is assigned, so the page request starts only after the cookie
            // is set.
            await CustomWebView.SetAuthCookie();
            // Requires BindingContext to be a DashboardViewModel; otherwise _viewModel is null
            // here.
            _viewModel = BindingContext as DashboardViewModel;
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                CustomWebView.Source = _viewModel.MyHealthMenuSource;
            }
        }
        private async void MyHealthMenuButton_Clicked(object sender, EventArgs e)
        {
            // IsBusy acts as a re-entry guard: a second tap while navigation is pending returns
            // early.
            if (_viewModel.IsBusy) return;
            _viewModel.IsBusy = true;
            await NavigationService.NavigateToAsyncByType(typeof(MyHealthMenuViewModel));
            _viewModel.IsBusy = false;
        }
    }
}
