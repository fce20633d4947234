/*
 * Code-behind for a web-view page that takes its view model from the binding context, sets an auth
 * cookie on each appearance, and binds the web view's source once DeviceActionSource becomes
 * non-empty.
 */
using System.ComponentModel;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceActionView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;
        private DeviceActionViewModel _viewModel;

        public DeviceActionView()
        {
            InitializeComponent();

            // Read after InitializeComponent, so any binding context set in XAML is already
            // present.
            _viewModel = BindingContext as DeviceActionViewModel;

            NavigationService = ViewModelLocator.Resolve<INavigationService>();

            // An empty title shows only the arrow on the back button of pages pushed from here.
            NavigationPage.SetBackButtonTitle(this, "");

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CustomWebView.SetAuthCookie();
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DeviceActionSource" && !string.IsNullOrEmpty(_viewModel.DeviceActionSource))
            {
                // The binding is attached only when a non-empty source arrives; each later
                // non-empty change calls SetBinding again.
                CustomWebView.SetBinding(WebView.SourceProperty, "DeviceActionSource");
            }
        }
    }
}
