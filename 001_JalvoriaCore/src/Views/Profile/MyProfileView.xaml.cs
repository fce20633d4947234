/*
 * Shows a profile page in a web view: each time the page appears it awaits the auth cookie, then,
 * while the view model is not loaded, marks it busy and binds the web view's source to its profile
 * URL.
 */
using System;
using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile {

    public partial class MyProfileView : BaseContentPage {

        MyProfileViewModel _viewModel;

        public MyProfileView() {
            InitializeComponent ();
            _viewModel = BindingContext as MyProfileViewModel;
            Xamarin.Forms.NavigationPage.SetBackButtonTitle (this, "");
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();
            // Awaited before the source binding below, so the page is only requested after the
            // cookie is set.
            await CustomWebView.SetAuthCookie ();
        
            // Rebinding happens on every appearance until the view model reports IsLoaded.
            if (!_viewModel.IsLoaded){
                _viewModel.IsBusy = true;
                _viewModel.ProfileUrlSource = _viewModel._profileUrlSource;
                CustomWebView.SetBinding (WebView.SourceProperty, "ProfileUrlSource");
            }
        }
    }
}
