/*
 * Fetches all devices from the device service and turns them into a menu of UIDataCategory entries
 * for binding. InitializeAsync and a culture change both run LoadData, which awaits the service
 * and replaces DeviceMenu with a new collection from CreateMenu. If the load fails, the failure is
 * logged and the previous menu stays in place.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Devices
{
    public class DeviceListMenuViewModel : ViewModelBase
    {
        #region Properties
        ObservableRangeCollection<UIDataCategory> _deviceMenu;
        public ObservableRangeCollection<UIDataCategory> DeviceMenu
        {
            get { return _deviceMenu; }
            set
            {
                _deviceMenu = value;
                RaisePropertyChanged(() => DeviceMenu);
            }
        }
        #endregion

        #region Fields and Services
        private readonly IDeviceService _deviceService;
        #endregion

        #region Constructor

        public DeviceListMenuViewModel(IDeviceService deviceService)
        {
            _deviceService = deviceService;
        }
        #endregion

        #region Initialization

        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            await LoadData();
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// Async void override, so the caller cannot await the reload; LoadData catches its own
        /// errors, which lets IsBusy be reset after a failed load.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await LoadData();
            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {               
                // Assigning a fresh collection raises the DeviceMenu change; if the service call
                // or CreateMenu throws, nothing is assigned.
                DeviceMenu = CreateMenu(await _deviceService.GetAllDevices());
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("DeviceListMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private ObservableRangeCollection<UIDataCategory> CreateMenu(List<Models.Devices.CustomDevice> deviceList)
        {
            // id numbers entries in list order from 0, and iterator walks ColorsPalette and wraps,
            // so with a three-color palette, five devices get colors 0, 1, 2, 0, 1. An empty
            // palette makes the first lookup throw.
            int id = 0;
            int iterator = 0;

            var devices = new ObservableRangeCollection<UIDataCategory>();

            foreach (var currentDevice in deviceList)
            {
                // Id is only the menu position, GUID keeps the device's own Id, and Active mirrors
                // IsAdded.
                devices.Add(new UIDataCategory
                {
                    Id = id,
                    Name = currentDevice.Name,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette[iterator]),
                    BackgroundImage = currentDevice.LogoUrl,
                    Icon = "\uE871",
                    Badge = 0,
                    Active = currentDevice.IsAdded,
                    GUID = currentDevice.Id
                });

                id++;

                if (iterator == UIDataDefinition.ColorsPalette.Length - 1)
                    iterator = 0;
                else
                    iterator++;
            }

            return devices;
        }
        #endregion
    }
}
