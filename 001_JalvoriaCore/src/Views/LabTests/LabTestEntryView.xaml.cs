/*
 * Code-behind for a page that loads a new lab test entry form in a web view and connects it to its
 * view model. The constructor takes the view model from the binding context that the XAML sets and
 * subscribes to its property changes. Each time the page appears, the web view's auth cookie is
 * set first; on the first load, the entry URL is copied into the view model's source, which
 * triggers the web view binding.
 */
using System;
using System.ComponentModel;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.LabTests;
using UXDivers.Grial;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.LabTests
{
    public partial class LabTestEntryView : BaseContentPage
    {
        private LabTestEntryViewModel _viewModel;

        public LabTestEntryView()
        {
            InitializeComponent();

            // If the XAML binding context is not this view model type, this is null and the next
            // line throws.
            _viewModel = this.BindingContext as LabTestEntryViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetBackButtonTitle(this, "");
            pageTabs.TabSelected += pageTabs_TabSelected;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Awaited before the source is assigned, so the cookie is in place before the page is
            // requested.
            await CustomWebView1.SetAuthCookie();
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                if (!String.IsNullOrWhiteSpace(_viewModel.NewEntryUrl))
                {
                    _viewModel.NewEntrySource = _viewModel.NewEntryUrl;
                }
            }

            LabTestNewEntryTemplate.SaveCommand = _viewModel.JsActionNewSaveCommand;
            LabTestNewEntryTemplate.CancelCommand = _viewModel.JsActionCancelCommand;
        }


        private void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Binds only once the source is non-empty, so the web view is never given a null or
            // empty source.
            if (e.PropertyName == "NewEntrySource" && !String.IsNullOrEmpty(_viewModel.NewEntrySource))
            {
                this.CustomWebView1.SetBinding(WebView.SourceProperty, "NewEntrySource");
            }
        }

        void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            CustomMenuItem item = ((BindableObject)sender).BindingContext as CustomMenuItem;
            _viewModel.NavigateToViewCommand.Execute(item);
        }

        public void pageTabs_TabSelected(object sender, TabSelectedEventArgs e)
        {
            // The save and cancel buttons show only on the first tab.
            LabTestNewEntryTemplate.ShowButtons = (pageTabs.SelectedIndex == 0); 
        }
    }
}
