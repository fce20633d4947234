/*
 * Code-behind for a condition list page that hands loading and navigation to its
 * ConditionsListViewModel. It loads data when the page appears until the view model reports it is
 * loaded, and moves its body into a modal template once IsModal turns true.
 */
using System;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Effects;
using UXDivers.Grial;
using Newtonsoft.Json;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Views.Templates;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConditionsListView : BaseContentPage
    {
        // Variables
        #region Variables
        ConditionsListViewModel _viewModel;
        #endregion

        // Constructor
        #region Constructor
        public ConditionsListView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");

            // InitializeComponent must leave a ConditionsListViewModel as BindingContext;
            // otherwise the cast yields null and the event subscription below throws.
            _viewModel = BindingContext as ConditionsListViewModel;

            NavigationPage.SetHasNavigationBar(this, false);

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
        }
        #endregion

        // Overrides and Events
        #region Overrides and Events
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Returning to the page does not reload once the view model marks its data loaded.
            if (!_viewModel.IsLoaded)
            {
                _viewModel.IsBusy = true;
                await _viewModel.ReloadListDataAsync();
            }
        }
        #endregion

        // Private Mehtods
        #region Private Mehtods
        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsModal" && _viewModel.IsModal)
            {
                // The existing body moves into the modal template, which becomes the page content
                // and so inherits the page's BindingContext for its IsBusy and IsSuccess bindings.
                var view = new AppModalTemplate
                {
                    Body = PageContent.Body
                };

                view.SetBinding(AppModalTemplate.IsBusyProperty, "IsBusy");
                view.SetBinding(AppModalTemplate.IsSuccessProperty, "IsSuccess");

                this.Content = view;
                PageContent.Parent = view;
            }
        }
        #endregion

        // Click Events
        #region Click Events
        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element's BindingContext is its list item; anything other than a
            // CustomDataType1 is passed on as null.
            var data = (sender as View).BindingContext as CustomDataType1;
            await _viewModel.NavigateConditionEditView(data);
        }
        #endregion
    }
}
