/*
 * Shows one tracker tile whose buttons open the tracker entry modal or the insight page for the
 * bound UiTrackerTile, or collapse the expanded tile in the parent TrackerViewModel's list. The
 * two navigation handlers share one busy flag.
 */
using System;
using System.Linq;
using Jalvoria.Core.Helpers.Ui.Trackers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TrackerWideTileTemplate : ContentView
	{
		UiTrackerTile _viewModel;
		/// <summary>
		/// Set while a navigation is awaited, and both navigation handlers return early while it is
		/// true, so repeated taps start no second navigation.
		/// </summary>
		bool _isBusy;

		public static BindableProperty ParentViewModelProperty =
			BindableProperty.Create(
				nameof(ParentViewModel), 
				typeof(TrackerViewModel), 
				typeof(TrackerCompactTileTemplate),
				null,
				defaultBindingMode: BindingMode.OneWay);

		public TrackerViewModel ParentViewModel
		{
			get => (TrackerViewModel)GetValue(ParentViewModelProperty);
			set => SetValue(ParentViewModelProperty, value);
		}
		
		public TrackerWideTileTemplate()
		{
			InitializeComponent();
		}
		
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (BindingContext != null)
			{
				// A null context is skipped, so the previous tile stays cached, but a context of
				// another type sets the field to null.
				_viewModel = BindingContext as UiTrackerTile;
			}
		}

		async void OnUpdateClicked(object sender, EventArgs args)
		{
			if (_isBusy)
			{
				return;
			}
			_isBusy = true;

			await ViewModelLocator.Resolve<INavigationService>().NavigateToModalAsync<TrackerEntryViewModel>(_viewModel.Id);
			
			_isBusy = false;
		}

		async void OnInsightClicked(object sender, EventArgs args)
		{
			if (_isBusy)
			{
				return;
			}
			_isBusy = true;
			
			await ViewModelLocator.Resolve<INavigationService>()
			                      .NavigateToAsync<MyHealthViewModel>(_viewModel.InsightId);
			
			_isBusy = false;
		}

		async void OnExpandClicked(object sender, EventArgs args)
		{
			if (ParentViewModel != null)
			{
				// Only the first tile showing its buttons is collapsed; if there is no parent or
				// no such tile, nothing changes.
				var current = ParentViewModel.TrackersList.FirstOrDefault(x => x.ShowButtons);

				if (current != null)
				{
					current.ShowButtons = false;
				}
			}
		}
	}
}
