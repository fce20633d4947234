/*
 * Code-behind for a carer page without a navigation bar that reacts to its view model's property
 * changes. A non-blank CookiesLoadingSource binds the embedded web view's source, and IsModal
 * turning true moves the page body into a modal template bound to busy and success state.
 */
using Jalvoria.Core.Converters;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarerModeView : BaseContentPage
    {
        private ViewModels.CircleOfCare.CarerModeViewModel _viewModel;
        public CarerModeView()
        {
            InitializeComponent();

            // The XAML must set a CarerModeViewModel as the binding context; otherwise this cast
            // yields null and the subscription below throws.
            _viewModel = BindingContext as CarerModeViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

        }

        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.CookiesLoadingSource) && !string.IsNullOrWhiteSpace(_viewModel.CookiesLoadingSource))
            {
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.CookiesLoadingSource));
            }
            else if (e.PropertyName == nameof(_viewModel.IsModal) && _viewModel.IsModal == true)
            {
				var modalTemplate = new Views.Templates.AppModalTemplate();
				modalTemplate.SetBinding(Views.Templates.AppModalTemplate.IsBusyProperty, "IsBusy");
				modalTemplate.SetBinding(Views.Templates.AppModalTemplate.IsSuccessProperty, "IsSuccess");
				// The existing body is moved into the template rather than rebuilt, and the
				// template's IsBusy and IsSuccess paths resolve against the page's binding context
				// once it becomes the content.
				modalTemplate.Body = PageContent.Body;
                this.Content = modalTemplate;
                PageContent.Parent = modalTemplate;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
