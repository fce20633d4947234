/*
 * Shows a page that redirects when its view model asks for it, and that, once the view model's
 * IsModal turns true, moves its body into an AppModalTemplate and hides the navigation bar.
 */
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoDataView : BaseContentPage
    {
        private NoDataViewModel _viewModel;

        public NoDataView()
        {
            InitializeComponent();
            // BindingContext must already be a NoDataViewModel after InitializeComponent;
            // otherwise the cast yields null and the subscription below throws.
            _viewModel = BindingContext as NoDataViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing()
        {
            if (_viewModel.IsRedirectToReturnPage)
            {
                // The page is hidden before the await, so its content is not shown while the
                // redirect runs.
                IsVisible = false;
                await _viewModel.RedirectToReturnPage();
            }

            base.OnAppearing();
        }
        private void _viewModel_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.IsModal))
            {
                // Wrapped once: moving the body re-applies its TwoWay Modal binding, which sets
                // IsModal again and would wrap the page again and again.
                if (_viewModel.IsModal && Content == PageContent)
                {
                    NavigationPage.SetHasNavigationBar(this, false);

                    Templates.AppModalTemplate appModalTemplate = new Templates.AppModalTemplate();
                    // These paths resolve against the BindingContext the template inherits once it
                    // becomes Content, which is this page's view model.
                    appModalTemplate.SetBinding(Templates.AppModalTemplate.IsBusyProperty, "IsBusy");
                    appModalTemplate.SetBinding(Templates.AppModalTemplate.IsSuccessProperty, "IsSuccess");
                    appModalTemplate.Body = PageContent.Body;
                    this.Content = appModalTemplate;
                    PageContent.Parent = appModalTemplate;
                }
            }
        }
    }
}
