/*
 * Code-behind for a profile-editing page whose web view follows its view model. The constructor
 * takes the view model from the XAML binding context and subscribes to its property changes. Each
 * appearance sets the web view's auth cookie, marks an unloaded view model busy and passes its
 * save and cancel commands to the page template. A new source rebinds the web view, and a
 * completed save clears the toolbar.
 */
using System;
using System.ComponentModel;

using Jalvoria.Core.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfileView : BaseContentPage {
        private EditProfileViewModel _viewModel;

        public EditProfileView () {
            InitializeComponent ();
            // Assumes the XAML sets an EditProfileViewModel as binding context; otherwise the next
            // line throws.
            _viewModel = BindingContext as EditProfileViewModel;
            _viewModel.PropertyChanged += EditProfileViewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle (this, "");
        }

        protected override async void OnAppearing () {
            base.OnAppearing ();
            // Awaited first so the cookie exists before the source assignment below can rebind the
            // web view.
            await CustomWebView.SetAuthCookie ();
            if (!_viewModel.IsLoaded) {
                _viewModel.IsBusy = true;
                // force load
                if (!String.IsNullOrWhiteSpace (_viewModel.EditProfileSource)) {
                    _viewModel.EditProfileSource = _viewModel._editProfileUrl;
                }
            }
            PageTemplate.SaveCommand = _viewModel.SaveCommand;
            PageTemplate.CancelCommand = _viewModel.CancelCommand;
        }

        private void EditProfileViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "EditProfileSource" && !string.IsNullOrEmpty (_viewModel.EditProfileSource)) {
                _viewModel.IsBusy = true;
                CustomWebView.SetBinding (WebView.SourceProperty, @"EditProfileSource");
            } else if (e.PropertyName == "IsSaved" && _viewModel.IsSaved) {
                ToolbarItems.Clear ();
            }
        }
    }
}
