/*
 * Shows an email settings page in a web view: when the page appears it sets an auth cookie, binds
 * the view model's URL as the web view's source once, and hands the view model's save and cancel
 * commands to the page template.
 */
using Jalvoria.Core.ViewModels.Profile;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailSettingView : BaseContentPage
    {
        EmailSettingViewModel _viewModel;

        public EmailSettingView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which is where the binding context is read from.
            _viewModel = BindingContext as EmailSettingViewModel;
            NavigationPage.SetBackButtonTitle(this, "");

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before the source is bound, so the first page request carries the cookie.
            await CustomWebView.SetAuthCookie();

            // Skips rebinding on later appearances once the view model reports the page loaded.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;

                _viewModel.EmailSettingSource = _viewModel._emailSettingUrl;

                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.EmailSettingSource));
            }

            this.PageTemplate.SaveCommand = _viewModel.SaveCommand;
            this.PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.IsSaved))
            {
                // Toolbar items are cleared only when IsSaved turns true.
                if (_viewModel.IsSaved)
                {
                    ToolbarItems.Clear();
                }
            }
        }
    }
}
