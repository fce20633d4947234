/*
 * Code-behind for the lab test page. The constructor takes the view model from the XAML binding
 * context and resolves navigation. Each time the page appears it sets the web view's auth cookie.
 * While the view model is not loaded, it hides the content and shows it again, bound to the lab
 * tests list URL, only if lab tests exist. A menu button navigates onward, guarded by the view
 * model's busy flag.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.LabTests;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.LabTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabTestView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        private LabTestViewModel _viewModel;

        public LabTestView()
        {
            InitializeComponent();

            // InitializeComponent must run first, since the binding context is set by the XAML.
            _viewModel = BindingContext as LabTestViewModel;

            NavigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Setting the cookies for web views authentication
            await CustomWebView.SetAuthCookie();

            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                mainContent.IsVisible = false;

                if (await _viewModel.CheckLabTestExist())
                {
                    _viewModel.LabTestsListViewSource = _viewModel.LabTestsListViewUrl;

                    CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.LabTestsListViewSource));

                    mainContent.IsVisible = true;
                }
            }
        }

        #region Events

        private async void LabTestMenuButton_Clicked(object sender, EventArgs e)
        {
            // Ignoring taps while busy keeps repeated clicks from pushing the menu page twice.
            if (_viewModel.IsBusy)
            {
                return;
            }

            _viewModel.IsBusy = true;

            await NavigationService.NavigateToAsync<LabTestMenuViewModel>();

            _viewModel.IsBusy = false;
        }

        #endregion
    }
}
