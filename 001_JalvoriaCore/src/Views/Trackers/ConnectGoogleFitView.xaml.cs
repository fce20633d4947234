/*
 * A page that, each time it appears, asks the platform health service whether Google Fit is
 * installed and, if so, has its view model check status and then load data.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectGoogleFitView : BaseContentPage
    {
        ITrackerService _trackerService;
        ConnectGoogleFitViewModel _viewModel;
        INavigationService _navigationService;

        public ConnectGoogleFitView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // The view model comes from the binding context that InitializeComponent sets up; if
            // it is not a ConnectGoogleFitViewModel, this is null and OnAppearing does nothing.
            _viewModel = this.BindingContext as ConnectGoogleFitViewModel;

            _trackerService = ViewModelLocator.Resolve<ITrackerService>();
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_viewModel != null)
            {
                var healthKitService = DependencyService.Get<IHealthService>();
                // The install check runs only while the stored setting says Google Fit is not
                // installed.
                if (!Settings.IsGoogleFitInstalled)
                {
                    _viewModel.IsGoogleFitInstalled = healthKitService.IsGooglefitInstalled();
                    if (_viewModel.IsGoogleFitInstalled)
                    {
                        // CheckStatus finishes before LoadData starts.
                        await _viewModel.CheckStatus();
                        await _viewModel.LoadData();
                    }
                }
            }
        }
    }
}
