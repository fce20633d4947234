/*
 * Shows the symptom list, with its state held by the SymptomsListViewModel in the binding context.
 * Appearing reloads data until the view model reports IsLoaded. When IsModal turns true, the page
 * body is rewrapped in a modal template. Tapping an item passes its bound CustomDataType1 to the
 * view model to open the edit view.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Views.Templates;
using System;
using System.ComponentModel;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class SymptomsListView : BaseContentPage
    {
        private SymptomsListViewModel _viewModel;

        public SymptomsListView()
        {
            InitializeComponent();

            //Remove the text for the back button
            NavigationPage.SetBackButtonTitle(this, "");

            // InitializeComponent must leave a SymptomsListViewModel as BindingContext; otherwise
            // the cast yields null and the subscription below throws.
            _viewModel = BindingContext as SymptomsListViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        #region Lifecycle events

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (!_viewModel.IsLoaded)
            {
                // Busy is raised before the await so it covers the whole reload.
                _viewModel.IsBusy = true;
                await _viewModel.ReloadListDataAsync();
            }
        }

        #endregion
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.IsModal) && _viewModel.IsModal)
            {
                var template = new AppModalTemplate()
                {
                    Body = PageContent.Body
                };
                // These paths have no explicit source, so they resolve against the binding context
                // the template inherits once it becomes the page Content.
                template.SetBinding(AppModalTemplate.IsBusyProperty, nameof(_viewModel.IsBusy));
                template.SetBinding(AppModalTemplate.IsSuccessProperty, nameof(_viewModel.IsSuccess));
                Content = template;
                PageContent.Parent = template;
            }
        }

        #region Events

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            var model = (sender as BindableObject).BindingContext as CustomDataType1;
            await _viewModel.NavigateSymptomEditView(model);
        }
        #endregion
    }
}
