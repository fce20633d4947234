/*
 * Takes the view model that the XAML auto-wires as the binding context and refreshes the web
 * view's sign-in cookie each time the page appears. It binds the web view's source only after the
 * view model publishes a non-empty share address, and marks the page busy when it does.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.CircleOfCare;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShareHealthRecordView : BaseContentPage
	{
        ShareHealthRecordViewModel _viewModel;

        public ShareHealthRecordView()
		{
			InitializeComponent();
            // Must follow InitializeComponent, because the XAML's auto-wiring sets the binding
            // context there.
            _viewModel = BindingContext as ShareHealthRecordViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await CustomWebViewSahreView.SetAuthCookie();
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Binding waits for a non-empty address, so the web view never loads an empty source.
            if(e.PropertyName == nameof(_viewModel.ShareViewSource) && !string.IsNullOrEmpty(_viewModel.ShareViewSource))
            {
                _viewModel.IsBusy = true;
                CustomWebViewSahreView.SetBinding(WebView.SourceProperty, nameof(_viewModel.ShareViewSource));
            }
        }
    }
}
