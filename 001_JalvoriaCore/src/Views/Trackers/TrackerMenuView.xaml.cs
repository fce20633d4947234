/*
 * Shows a tracker menu page whose view model comes from the binding context; each time it appears
 * it clears the search text and refreshes tracker counts only when the user's tracker selection
 * has changed, and a tapped item is handed to the view model's navigation command.
 */
using System;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerMenuView : BaseContentPage
    {
        private TrackerMenuViewModel _viewModel;

        public TrackerMenuView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");

            _viewModel = BindingContext as TrackerMenuViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            SearchBar.Text = string.Empty;

            if (_viewModel.IsUserTrackersSelectionChanged)
            {
                await _viewModel.UpdateTrackerCounts();
                // Cleared only after the awaited update finishes, so the counts reload once per
                // selection change.
                _viewModel.IsUserTrackersSelectionChanged = false;
            }

            base.OnAppearing();
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element carries its own data item as its binding context; the item may be
            // null if it holds another type.
            UiDataItem uiDataItem = ((VisualElement) sender).BindingContext as UiDataItem;

            _viewModel.NavigateToViewCommand.Execute(uiDataItem);
        }
    }
}
