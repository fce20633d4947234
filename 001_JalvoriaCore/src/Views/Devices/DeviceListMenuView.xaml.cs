/*
 * Code-behind for a device menu page where tapping a device row toggles whether that device is
 * active. A selection flips the matching category's Active flag, refreshes the bound menu, then
 * asks the device service to add or delete the device. If the service call throws, the flag is
 * reverted, the error is logged and the user sees a generic alert.
 */
using System;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Devices;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListMenuView : BaseContentPage
    {
        private IDeviceService _deviceService;

        DeviceListMenuViewModel _viewModel;

        public DeviceListMenuView()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, String.Empty);

            // The selection handler needs this cast to succeed, since as yields null for any other
            // binding context type.
            _viewModel = BindingContext as DeviceListMenuViewModel;
            _deviceService = ViewModelLocator.Resolve<IDeviceService>();
        }

        private void DeviceMenuList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem raises ItemSelected again with a null item, which the
            // selection handler ignores.
            if (e.Item == null)
                return;

            ((ListView)sender).SelectedItem = null;
        }

        private async void DeviceMenuList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var selectedItem = (UIDataCategory)((ListView)sender).SelectedItem;

            bool selectedDeviceVisible = false;

            ObservableRangeCollection<UIDataCategory> newDeviceMenu = new ObservableRangeCollection<UIDataCategory>();
            foreach (var uiDataCategory in _viewModel.DeviceMenu)
            {
                if (uiDataCategory.GUID == selectedItem.GUID)
                {
                    // Flip and record the new state, for example inactive becomes active, so
                    // AddDevice is called.
                    uiDataCategory.Active = !uiDataCategory.Active;
                    selectedDeviceVisible = uiDataCategory.Active;
                }
                newDeviceMenu.Add(uiDataCategory);
            }
            // Replacing the whole range refreshes the list so it shows the toggled state.
            _viewModel.DeviceMenu.ReplaceRange(newDeviceMenu);

            try
            {
                // Items without a GUID still toggle in the menu but never reach the service.
                if (!string.IsNullOrEmpty(selectedItem.GUID))
                {
                    if (selectedDeviceVisible)
                        await _deviceService.AddDevice(selectedItem.GUID);
                    else
                        await _deviceService.DeleteDevice(selectedItem.GUID);
                }
            }
            catch (Exception ex)
            {
                newDeviceMenu = new ObservableRangeCollection<UIDataCategory>();
                foreach (var uiDataCategory in _viewModel.DeviceMenu)
                {
                    // Restores the value the flag had before the toggle.
                    if (uiDataCategory.GUID == selectedItem.GUID)
                        uiDataCategory.Active = !selectedDeviceVisible;
                    newDeviceMenu.Add(uiDataCategory);
                }
                _viewModel.DeviceMenu.ReplaceRange(newDeviceMenu);

                // Logging comes before the alert so the error is recorded even while the dialog
                // waits.
                await EventLogHelper.LogEvent(this.GetType().Name + " - " + nameof(DeviceMenuList_ItemSelected), ex.ToString(), EventLogSeverity.Error);
                await DisplayAlert(Resx.AppResources.LabelOops, Resx.AppResources.ErrorGeneric, Resx.AppResources.ButtonOk);
            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
