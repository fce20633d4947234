/*
 * Code-behind for a Xamarin.Forms page that hides its navigation bar and empties the back-button
 * title, takes its view model from the binding context set in XAML, and passes each tapped item's
 * bound UiDataItem to that view model's tracker selection.
 */
using System;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerListMenuView : BaseContentPage
    {
        private ITrackerService _trackerService;
        private TrackerListMenuViewModel _viewModel;
        private INavigationService _navigationService;

        public TrackerListMenuView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            // Read after InitializeComponent because the XAML sets the binding context; the
            // as-cast yields null if it is another type.
            _viewModel = BindingContext as TrackerListMenuViewModel;
            _trackerService = ViewModelLocator.Resolve<ITrackerService>();
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped view's BindingContext is the data item it was bound to.
            var trackerMenu = (sender as View).BindingContext as UiDataItem;
            await _viewModel.ProcessTrackerSelection(trackerMenu, false);
        }
    }
}
