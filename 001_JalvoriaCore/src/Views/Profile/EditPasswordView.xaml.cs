/*
 * Shows the password-editing web page in a templated page, with the view model that the XAML sets
 * as the binding context. On each appearance it awaits the cookie setup on the web view, binds the
 * source only until the view model reports it has loaded, and hands the save and cancel commands
 * to the template. When the view model reports a save, the toolbar items are removed.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Views.Templates;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPasswordView : BaseContentPage
    {
        EditPasswordViewModel _viewModel;

        public EditPasswordView()
        {
            InitializeComponent();
            
            // This relies on InitializeComponent having set an EditPasswordViewModel as
            // BindingContext, since the subscription below dereferences it.
            _viewModel = BindingContext as EditPasswordViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Awaited before the source is assigned, so this step finishes before the page starts
            // loading.
            await CustomWebView.SetAuthCookie();

            // Once IsLoaded is true, later appearances keep the current page instead of rebinding
            // and reloading it.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.EditPasswordSource = _viewModel._editPasswordUrl;
               
                CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.EditPasswordSource));
            }

            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires only on the change to IsSaved while it is true.
            if (e.PropertyName == nameof(_viewModel.IsSaved) && _viewModel.IsSaved)
            {
                ToolbarItems.Clear();
            }
        }
    }
}
