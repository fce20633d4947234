/*
 * Shows a full-screen page with no navigation bar or back button, and loads its web view only
 * after the view model supplies a loader page source. An auth cookie is set on the web view each
 * time the page appears.
 */
using System;

using System.ComponentModel;
using Xamarin.Forms;

using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Controls;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace Jalvoria.Core.Views.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeStarterView : BaseContentPage
    {
        private WelcomeStarterViewModel _viewModel;

        public WelcomeStarterView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // Relies on the XAML having set the binding context to this view model during
            // InitializeComponent. If it has not, this is null and the next line throws.
            _viewModel = BindingContext as WelcomeStarterViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing() 
        {
            await CustomWebView.SetAuthCookie();
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WelcomeStarterViewModel.LoaderPageSource))
            {
                // A null or empty source is ignored, so the web view stays unbound until a real
                // address arrives.
                if (!string.IsNullOrEmpty(_viewModel.LoaderPageSource))
                {
                    CustomWebView.SetBinding(WebView.SourceProperty, nameof(WelcomeStarterViewModel.LoaderPageSource));
                }
            }
        }
    }
}
