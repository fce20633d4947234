/*
 * Shows the inbox as a web page: each time the page appears it sets an auth cookie, loads the view
 * model's inbox URL on the first load only, and passes the view model's navigation commands to the
 * page template.
 */
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Users;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxView : BaseContentPage
    {
        private InboxViewModel _viewModel;

        public InboxView()
        {
            InitializeComponent();
            _viewModel = BindingContext as InboxViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before the source is set, so the cookie exists before the web view starts
            // its first request.
            await CustomWebView.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                _viewModel.InboxSource = _viewModel._inboxUrl;
                // Binds the web view's source to the InboxSource property of its binding context
                // rather than assigning the URL once.
                CustomWebView.SetBinding(WebView.SourceProperty, "InboxSource");
            }
            // These assignments run on every appearance, even when the inbox was already loaded.
            PageTemplate.NavigateToReceivedCommand = _viewModel.NavigateToReceivedCommand;
            PageTemplate.NavigateToSentCommand = _viewModel.NavigateToSentCommand;
            PageTemplate.NavigateToNewMessageCommand = _viewModel.NavigateToNewMessageCommand;
        }
    }
}
