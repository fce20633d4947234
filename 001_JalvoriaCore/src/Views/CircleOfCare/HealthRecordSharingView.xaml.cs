/*
 * Code-behind for a health record sharing page that passes user actions to a
 * HealthRecordSharingViewModel. The view model comes from the BindingContext that
 * InitializeComponent sets from XAML, so that call must come first in the constructor. A
 * "HealthRecordSharingUpdated" message sent by App makes the page reload its data, and the page
 * drops this subscription once it loses its parent. Tap handlers pass the tapped element's
 * UIDataCategory to a view model command.
 */
using Jalvoria.Core.ViewModels;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Helpers;
using Newtonsoft.Json;

namespace Jalvoria.Core.Views.CircleOfCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthRecordSharingView : BaseContentPage
    {
        HealthRecordSharingViewModel _viewModel;

        public HealthRecordSharingView()
        {
            InitializeComponent();

            // If the XAML BindingContext is not a HealthRecordSharingViewModel, this cast yields
            // null, and every later use of _viewModel assumes it is set.
            _viewModel = BindingContext as HealthRecordSharingViewModel;

            NavigationPage.SetBackButtonTitle(this, "");

            // The subscriber is this page with sender type App, which matches the Unsubscribe call
            // in OnParentSet.
            Xamarin.Forms.MessagingCenter.Subscribe(this, "HealthRecordSharingUpdated", async (App sender) =>
            {
                await _viewModel.LoadDataAsync();
            });

            NavigationPage.SetHasNavigationBar(this, false);

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

        }

        private void ViewHealthRecordSharedWithMe_Tapped(object sender, EventArgs e)
        {
            // The data category comes from the tapped element's own BindingContext, which is the
            // list row that holds the button.
            var dataCategory = (sender as VisualElement).BindingContext as UIDataCategory;
            _viewModel.NavigateToHealthRecordViewCommand.Execute(dataCategory);
        }

        private void EditSharedWithOthersViewButton_Tapped(object sender, EventArgs e)
        {
            var dataCategory = (sender as VisualElement).BindingContext as UIDataCategory;
            _viewModel.EditSharedWithOthersViewCommand.Execute(dataCategory);
        }

        private void MoreSharedWithOthersViewButton_Tapped(object sender, EventArgs e)
        {
            var dataCategory = (sender as VisualElement).BindingContext as UIDataCategory;
            _viewModel.MoreSharedWithOthersViewCommand.Execute(dataCategory);
        }       

        protected async override void OnAppearing()
        {
            // Data loads only while the view model reports it is not loaded, so returning to the
            // page does not reload it. Later refreshes arrive through the message.
            if (!_viewModel.IsLoaded)
            {
                await _viewModel.LoadDataAsync();
            }

            base.OnAppearing();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // A null Parent means the page has been removed from its container, so the message
            // subscription is released here.
            if (Parent == null)
            {
                Xamarin.Forms.MessagingCenter.Unsubscribe<App>(this, "HealthRecordSharingUpdated");
            }
        }

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void InitializekEvent(object sender, EventArgs e)
        {
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem removes the row highlight and lets the same row be tapped
            // again.
            if (e.Item == null) return;
            ((ListView)sender).SelectedItem = null;
        }
    }
}
