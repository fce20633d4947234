/*
 * A list-item view whose switch adds or deletes a device through the device service resolved at
 * construction; turning the switch on passes its Value string to AddDevice, turning it off passes
 * it to DeleteDevice, and any exception is written to the event log rather than leaving the async
 * void handler.
 */
using System;

using Xamarin.Forms;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.Templates
{
    public partial class DeviceListMenuItemTemplate : ContentView
    {
        IDeviceService _deviceService;

        public DeviceListMenuItemTemplate()
        {
            InitializeComponent();

            // Resolved once per template instance, and every toggle of this row uses it.
            _deviceService = ViewModelLocator.Resolve<IDeviceService>();
        }

        async void DeviceSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            //prevent accessing the unbinded switch's value
            var service = ((ExtendedListSwitch)sender);
            var type = service.Value;

            if (type == null)
                return;

            var isToggled = e.Value;

            try
            {
                // Null returned above and empty is skipped here, so only a non-empty string
                // reaches the service.
                if (!String.IsNullOrEmpty(type))
                {
                    if (isToggled)
                    {
                        await _deviceService.AddDevice(type);
                    }
                    else
                    {
                        await _deviceService.DeleteDevice(type);
                    }
                }
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent($"{nameof(DeviceListMenuItemTemplate)} - DeviceSwitch_Toggled", exception.ToString(),
                    EventLogSeverity.Error);
            }
        }
    }
}
