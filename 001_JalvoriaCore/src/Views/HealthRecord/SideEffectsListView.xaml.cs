/*
 * Shows the side-effects list page, driven by the view model taken from its binding context. On
 * appearing, it asks for a list reload unless the view model already reports it is loaded. When
 * IsModal turns true, the page body moves into a modal template. Tapped items pass their bound
 * data to the view model's edit navigation.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.HealthRecord;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Views.Templates;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideEffectsListView : BaseContentPage
    {
        private SideEffectsListViewModel _viewModel;
        public SideEffectsListView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // Read after InitializeComponent, so it picks up whatever binding context the page has
            // by then.
            this._viewModel = BindingContext as SideEffectsListViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                // Busy is raised before the awaited reload so activity shows while loading.
                _viewModel.IsBusy = true;
                await _viewModel.ReloadListDataAsync();
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsModal")
            {
                if (_viewModel.IsModal)
                {
                    var modalTemplate = new AppModalTemplate();
                    modalTemplate.SetBinding(AppModalTemplate.IsBusyProperty, "IsBusy");
                    modalTemplate.SetBinding(AppModalTemplate.IsSuccessProperty, "IsSuccess");
                    modalTemplate.Body = PageContent.Body;
                    // The template becomes the page content, so it inherits the page's binding
                    // context, and the IsBusy and IsSuccess bindings resolve against the view
                    // model.
                    Content = modalTemplate;
                    PageContent.Parent = modalTemplate;
                }
            }

        }

        private async void OnTapGestureRecognizerTapped(Object sender, EventArgs args)
        {
            var view = sender as View;
            // The tapped element's binding context is its row item.
            var customData = view.BindingContext as CustomDataType1;

            await _viewModel.NavigateSideEffectEditView(customData);

        }

    }
}
