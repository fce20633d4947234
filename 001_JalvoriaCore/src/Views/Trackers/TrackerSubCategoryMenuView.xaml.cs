/*
 * Code-behind for a page listing tracker subcategories: it takes its view model from the XAML
 * binding context, reloads tracker counts on appearing when the view model flags a selection
 * change, and hands item taps to the view model's navigation command.
 */
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerSubCategoryMenuView : BaseContentPage
    {
        ITrackerService _trackerService;
        private TrackerSubCategoryMenuViewModel _viewModel;
        public TrackerSubCategoryMenuView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            // This must follow InitializeComponent, which sets the BindingContext that this reads.
            _viewModel = BindingContext as TrackerSubCategoryMenuViewModel;
            _trackerService = ViewModelLocator.Resolve<ITrackerService>(); 
            
        }

        protected override async void OnAppearing()
        {
            if (_viewModel.IsUserTrackersSelectionChanged)
            {
                await _viewModel.UpdateTrackerCounts();

                // The flag is cleared only after the counts finish loading, so later appearances
                // skip the reload until it is set again.
                _viewModel.IsUserTrackersSelectionChanged = false;
            }
            base.OnAppearing();
        }
        private void TrackerMenuList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            ((ListView)sender).SelectedItem = null;
        }

        private void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            // The tapped element's BindingContext is its row item; anything that is not a
            // UiDataItem reaches the command as null.
            var trackerMenuItem = ((VisualElement)sender).BindingContext as Helpers.Ui.UiDataItem;           
            _viewModel.NavigateToViewCommand.Execute(trackerMenuItem);
        }

    }
}
