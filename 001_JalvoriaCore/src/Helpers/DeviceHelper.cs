/*
 * Picks the health-data provider for the current platform and keeps it syncing.
 * InitializeDeviceSync runs a one-off start-up sync when GlobalSetting.IsStartOnLoadSync is set,
 * then starts a 60-second repeating timer that triggers background syncs.
 * GlobalSetting.LastAutoSyncChecked is shared state: each timer tick stamps it, and
 * InitializeDeviceSync starts another timer only when the stamp is more than three minutes old, so
 * while a timer keeps ticking no second one is started.
 */
using Jalvoria.Core.Helpers.Devices.Providers;
using Jalvoria.Core.Helpers.Utility;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace Jalvoria.Core.Helpers
{
    public class DeviceHelper
    {
        public DeviceHelper() { }

        public static DeviceProviderBase GetDefaultDeviceProvider()
        {
            DeviceProviderBase deviceProvider = null;
            // iPads fall through both checks, as do platforms other than iOS and Android, and get
            // null.
            if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                deviceProvider = new AppleHealth();
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                deviceProvider = new GoogleFit();
            }
            return deviceProvider;
        }

        public static async Task InitializeDeviceSync()
        {
            if (!Settings.AddDevicesOption)
            {
                return;
            }
            var deviceProvider = DeviceHelper.GetDefaultDeviceProvider();

            if (deviceProvider != null)
            {
                if (GlobalSetting.IsStartOnLoadSync)
                {
                    await deviceProvider.Init();

                    await deviceProvider.RunSyncAsService(true);

                    GlobalSetting.LastAutoSyncChecked = DateTime.UtcNow;
                    SetupSyncSchedule();
                    GlobalSetting.IsStartOnLoadSync = false;
                }

                // Right after the start-up branch the stamp is only seconds old, so no second
                // timer starts; a stamp 5 minutes old with no tick since does start one.
                if (DateTimeUtility.GetMinutesDiff(GlobalSetting.LastAutoSyncChecked, DateTime.UtcNow) > 3)
                {
                    SetupSyncSchedule();
                }

            }
        }

        public static void SetupSyncSchedule()
        {
            if (GlobalSetting.IsDeviceConnected && Settings.AddDevicesOption)
            {
                // Returning false from the callback stops the Xamarin.Forms timer, so the loop
                // ends once IsDeviceConnected turns false; RunSyncAsService is not awaited, so
                // each tick starts a sync on a new provider instance and returns at once.
                Device.StartTimer(new TimeSpan(0, 0, 60), () =>
                {
                    GlobalSetting.LastAutoSyncChecked = DateTime.UtcNow;
                    if (!string.IsNullOrWhiteSpace(Settings.ParentUsername))
                    {
                        GetDefaultDeviceProvider().RunSyncAsService(false);
                    }
                    return GlobalSetting.IsDeviceConnected;
                });
            }
        }
    }
}
