/*
 * Page whose view model comes from the binding context set by its XAML; each time it appears it
 * sets an auth cookie on its web view, then marks an unloaded view model busy.
 */
using System;
using Jalvoria.Core.Models;
using Jalvoria.Core.ViewModels.About;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackView : BaseContentPage
    {
        private SendFeedbackViewModel _viewModel;

        public SendFeedbackView()
        {
            InitializeComponent();

            _viewModel = BindingContext as SendFeedbackViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override async void OnAppearing()
        {
            // Awaited first, so the busy flag is raised only after the cookie is set.
            await CustomWebView.SetAuthCookie();

            // Once the view model is loaded, later appearances leave IsBusy unchanged.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
            }
        }
    }
}
