/*
 * Backs a compact tracker tile whose two buttons each open a modal page through the navigation
 * service resolved from ViewModelLocator. The tile's data comes from the binding context, cached
 * as a UiTrackerTile whenever the context changes. One busy flag, shared by both click handlers,
 * keeps a second tap from starting another navigation while one is still awaited.
 */
using System;
using Jalvoria.Core.Helpers.Ui.Trackers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerCompactTileTemplate : ContentView
    {
        /// <summary>
        /// Set in OnBindingContextChanged; both handlers read its Id or InsightId.
        /// </summary>
        UiTrackerTile _viewModel;
        bool _isBusy;
		public static BindableProperty ParentViewModelProperty =
		 BindableProperty.Create("ParentViewModel", typeof(TrackerViewModel), typeof(TrackerCompactTileTemplate),
								 default(TrackerViewModel));
		public TrackerViewModel ParentViewModel
		{
			set => SetValue(ParentViewModelProperty, value);
			get => (TrackerViewModel)GetValue(ParentViewModelProperty);
		}
        public TrackerCompactTileTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                // The "as" cast yields null for a context of another type, while a null context
                // leaves the earlier tile cached.
                _viewModel = BindingContext as UiTrackerTile;
            }
        }

        async void OnUpdateClicked(object sender, EventArgs args)
        {
            // A second tap during the awaited navigation returns here, so a double tap opens only
            // one modal.
            if (_isBusy)
                return;
            _isBusy = true;
            // The tile's Id is handed to the TrackerEntryViewModel modal as its navigation
            // parameter.
            await ViewModelLocator.Resolve<INavigationService>().NavigateToModalAsync<TrackerEntryViewModel> (_viewModel.Id);
            _isBusy = false;
        }

        async void OnInsightClicked(object sender, EventArgs args)
        {
            if (_isBusy)
                return;
            _isBusy = true;
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
	    // An InsightId equal to any of these eight fixed values opens the tabbed view model; any
	    // other value, null included, falls to MyHealthViewModel.
	    if (_viewModel.InsightId == "87CF7853-B0AA-49C1-A78D-7B2C521C3F41" || _viewModel.InsightId == "A19B68EC-BA55-4E82-88A1-F46632A0F34C" || _viewModel.InsightId == "1525F502-437A-4A3E-B278-C818831ED2B6" || _viewModel.InsightId == "F1ED36A6-A291-403A-8FF5-9914624D2116" || _viewModel.InsightId == "17F4A75B-3E3A-4DCD-8740-B461053CDE6C" || _viewModel.InsightId == "07EFACFE-E246-460C-9C40-A7012E56B0A1" || _viewModel.InsightId == "E1918208-110B-474E-BD1B-52319FA68CC5" || _viewModel.InsightId == "4994FC58-8F2C-4FA4-9898-D1D40E62321B")
		    {
			    await navigationService.NavigateToModalByType(typeof(MyHealthTabbedViewModel), _viewModel.InsightId);
	    	    }
		    else
		    {
			    await navigationService.NavigateToModalByType(typeof(MyHealthViewModel), _viewModel.InsightId);
		    }
	    	    
            // Cleared only after the modal navigation completes, re-enabling both buttons.
            _isBusy = false;
        }
    }
}
