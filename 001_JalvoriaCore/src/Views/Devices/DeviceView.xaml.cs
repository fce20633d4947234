/*
 * Hosts a device screen whose view model comes from the binding context after InitializeComponent:
 * appearing refreshes device status then broadcasts a message, a menu button opens a modal list
 * behind a busy guard, and status changes replay an entry animation.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Devices;
using UXDivers.Grial;
using Xamarin.Forms;


namespace Jalvoria.Core.Views.Devices
{
    public partial class DeviceView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        DeviceViewModel _viewModel;

        public DeviceView()
        {
            InitializeComponent();

            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            
            // If the binding context is not a DeviceViewModel, the cast gives null and the
            // subscription below throws.
            _viewModel = BindingContext as DeviceViewModel;

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await _viewModel.InitDeviceStatus();

            // Sent only after the status load completes, so listeners see refreshed status.
            MessagingCenter.Send<DeviceView>(this, "OnAppearing");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Send<DeviceView>(this, "OnDisAppearing");            
        }

        async void DeviceMenuButton_Clicked(object sender, EventArgs e)
        {
            if(_viewModel.IsBusy)
                return;
            
            // IsBusy blocks a second tap from opening another modal until navigation returns.
            _viewModel.IsBusy = true;
            _viewModel.IsLoaded = false;

            await NavigationService.NavigateToModalAsync<DeviceListMenuViewModel>();
            
            _viewModel.IsBusy = false;
        }

        private void OnCloseButtonClicked(object sender, EventArgs args)
        {
            _viewModel.CancelCommand.Execute(null);
        }

        async void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceViewModel.DeviceStatus))
            {
                // Each status change restarts the entry: hidden and 300 units right, then sliding
                // to 0 over 400 ms while fading in.
                mainContainer.Opacity = 0;
                mainContainer.TranslationX = 300;
                await Task.WhenAll(mainContainer.TranslateTo(0, 0, 400, Easing.SinInOut), mainContainer.FadeTo(1));
            }
        }
    }
}
