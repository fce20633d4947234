/*
 * Hosts the medicines list page: it loads list data on appearing until the view model reports it
 * loaded, wraps its body in a modal template when the view model turns modal, and passes tapped
 * rows to the view model for navigation.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using FFImageLoading.Forms;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Views.Templates;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicinesListView : BaseContentPage
    {
        MedicinesListViewModel _viewModel;

        public MedicinesListView()
        {
            InitializeComponent();

            //Empty spaced back button:
            NavigationPage.SetBackButtonTitle(this, "");

            // Read after InitializeComponent, since the markup is what assigns the binding
            // context.
            _viewModel = BindingContext as MedicinesListViewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                // Set before awaiting so the busy state is on while the reload runs.
                _viewModel.IsBusy = true;
                await _viewModel.ReloadListDataAsync();
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only when IsModal changes to true; the template's bindings resolve against
            // the view model through the inherited binding context.
            if (e.PropertyName == nameof(_viewModel.IsModal) && _viewModel.IsModal)
            {
                var template = new AppModalTemplate();
                template.SetBinding(AppModalTemplate.IsBusyProperty, "IsBusy");
                template.SetBinding(AppModalTemplate.IsSuccessProperty, "IsSuccess");
                template.Body = this.PageContent.Body;
                Content = template;
                this.PageContent.Parent = template;
            }
        }

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var element = sender as VisualElement;

            // The row's bound data item.
            var item = element.BindingContext as CustomDataType1;

            await this._viewModel.NavigateMedicineEditView(item);
        }
    }
}
