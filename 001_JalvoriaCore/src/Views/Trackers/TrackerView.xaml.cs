/*
 * Drives the tracker tiles page from the TrackerViewModel held in its binding context. Data loads
 * on first appearance or on refresh, filter clicks are passed to the view model, and the tile
 * grid's column count is recalculated whenever the view model reports a CompactView change. Clicks
 * are ignored while the view model is busy.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using System.ComponentModel;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        private TrackerViewModel _viewModel;
        public TrackerView()
        {
            InitializeComponent();

            // If the binding context is not a TrackerViewModel, the cast yields null and the next
            // line throws.
            _viewModel = BindingContext as TrackerViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationService = ViewModelLocator.Resolve<INavigationService>();

            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // IsLoaded keeps return visits from reloading; only the refresh button reloads
            // afterwards.
            if (!_viewModel.IsLoaded)
            {
                await _viewModel.LoadData();
            }
        }

        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_viewModel.CompactView))
            {

                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                // Columns follow the stored setting, and orientation is read only when this event
                // fires, so a landscape tablet in compact mode gets 4.
                if (Settings.IsTrackerCompactView)
                {
                    TrackerTilesGridView.FlowColumnCount = Device.Idiom == TargetIdiom.Phone ? 2
                        : mainDisplayInfo.Orientation == DisplayOrientation.Portrait ? 3 : 4;
                }
                else
                {
                    TrackerTilesGridView.FlowColumnCount = Device.Idiom == TargetIdiom.Phone ? 1 : 2;
                }
            }
        }

        private async void RefreshButton_Clicked(object sender, EventArgs e)
        {
            if (_viewModel.IsBusy)
                return;

            await _viewModel.LoadData();
        }

        private async void OnFilterClicked(object sender, EventArgs args)
        {
            if (_viewModel.IsBusy)
                return;

            await _viewModel.NavigateTrackerFillerView();
        }
    }
}
