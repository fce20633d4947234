/*
 * Page code-behind that takes its view model from the XAML-set BindingContext, hides navigation
 * chrome, binds the web view to CookiesLoadingSource once that holds text, and forwards tapped
 * menu items to the navigation command.
 */
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.CircleOfCare;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleOfCareHomeView : BaseContentPage
    {
        private CircleOfCareHomeViewModel _viewModel;
        public CircleOfCareHomeView()
        {
            InitializeComponent();
            // Needs InitializeComponent first; a missing or different binding context gives null
            // here and the subscription below throws.
            _viewModel = BindingContext as CircleOfCareHomeViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.CookiesLoadingSource))
            {
                if (!string.IsNullOrWhiteSpace(_viewModel.CookiesLoadingSource))
                {
                    // Binding waits for non-blank text so the web view never loads an empty
                    // source; later changes then flow through the binding.
                    CustomWebView.SetBinding(WebView.SourceProperty, nameof(_viewModel.CookiesLoadingSource));
                }
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void InitializekEvent(object sender, EventArgs e)
        {
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // A sender whose context isn't a CustomMenuItem passes null to the command.
            CustomMenuItem item = ((Xamarin.Forms.VisualElement)sender).BindingContext as CustomMenuItem;
            _viewModel.NavigateToViewCommand.Execute(item);
        }
    }
}
