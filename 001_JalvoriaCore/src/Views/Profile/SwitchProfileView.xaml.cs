/*
 * Code-behind for a page whose view model, created by the XAML, drives two embedded web views.
 * Tapping either tab first awaits an auth cookie on its web view. It then copies a stored URL from
 * the view model into a bindable source property and binds the web view's Source to that property.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.ViewModels.Profile;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchProfileView : BaseContentPage
    {
        private SwitchProfileViewModel _viewModel;

        public SwitchProfileView()
        {

            InitializeComponent();
            // The view model comes from the BindingContext assigned in XAML, so
            // InitializeComponent must run first; if the context is another type, _viewModel is
            // null and the subscription below throws.
            _viewModel = BindingContext as SwitchProfileViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

        }

        private void SwitchProfileView_CurrentPageChanged(object sender, EventArgs e)
        {
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            //optional to remove the highlight
            ((ListView)sender).SelectedItem = null;
        }

        async void SharedWithMeTab_Tapped(object sender, EventArgs e)
        {
          
            // Awaiting the cookie before the source is bound means the first page request already
            // carries it.
            await CustomWebSharedWithMeView.SetAuthCookie();

            _viewModel.IsBusy = true;
            _viewModel.SharedHealthRecordListSource = _viewModel._sharedHealthRecordListSourceUrl;
            CustomWebSharedWithMeView.SetBinding(WebView.SourceProperty, "SharedHealthRecordListSource");

            _viewModel.IsBusy = false;
        }
        async void ManageContributor_Tapped(object sender, EventArgs e) 
        {
          
            await CustomWebView.SetAuthCookie();

            _viewModel.IsBusy = true;
            _viewModel.ContributorSource = _viewModel._contributorUrl;
            CustomWebView.SetBinding(WebView.SourceProperty, "ContributorSource");

            _viewModel.IsBusy = false;

        }

    }
}
