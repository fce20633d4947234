/*
 * Code-behind for an allergies list page that takes its view model from the XAML binding context,
 * loads the list the first time the page appears, moves the page body into a modal template when
 * the view model turns modal, and passes item taps to the view model for editing.
 */
using Jalvoria.Core.ViewModels.HealthRecord;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Views.Templates;
using Jalvoria.Core.Converters;
using Jalvoria.Core.Models.Generic;
using System;
using FFImageLoading.Forms;
using Acr.UserDialogs;
 
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class AllergiesListView : BaseContentPage
    {
        AllergiesListViewModel _viewModel;

        public AllergiesListView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
            // The view model is read after InitializeComponent, so it is whatever the XAML set as
            // the binding context.
            _viewModel = BindingContext as AllergiesListViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // IsLoaded keeps the list from reloading each time the page reappears.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                await _viewModel.ReloadListDataAsync();
            }
        }

        void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsModal")
            {
                if (_viewModel.IsModal)
                {
                    var modal = new AppModalTemplate
                    {
                        Body = PageContent.Body
                    };
                    // Both bindings resolve against the view model, which the modal inherits as
                    // its binding context once it becomes the page content.
                    modal.SetBinding(AppModalTemplate.IsBusyProperty, nameof(IsBusy));
                    modal.SetBinding(AppModalTemplate.IsSuccessProperty, "IsSuccess");
                    this.Content = modal;
                    PageContent.Parent = modal;
                }
            }
        }

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element's binding context supplies the item passed to the edit
            // navigation.
            var item = (sender as VisualElement).BindingContext as CustomDataType1;

            await _viewModel.NavigateAllergyEditView(item);
        }
    }
}
