/*
 * Base class for a fitness-data source. Subclasses supply the permission checks, the dependency
 * checks and the sync itself, while this class keeps the server-side connection record in step
 * with local state. GetDeviceConncted fetches that record by ProviderId and copies its status,
 * last sync end and timer length into GlobalSetting and Settings. Most other methods call it first
 * so those values are fresh. Connect and Disconnect rewrite the record and save it back through
 * the device service, and the sync-timing methods work from the cached Settings values. Init,
 * GetDeviceConncted, Connect and Disconnect log exceptions instead of throwing, returning false or
 * null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Devices.Providers
{
    public abstract class DeviceProviderBase
    {
        /// <summary>
        /// Resolved once in the constructor, so the view-model locator must be set up before any
        /// provider is created.
        /// </summary>
        private IDeviceService _deviceService;

        public string Name { get; set; }

        public string ProviderId { get; set; }

        public FileImageSource Logo { get;  set; }

        public DeviceProviderBase()
        {
            _deviceService = ViewModelLocator.Resolve<IDeviceService>();
        }

        /// <summary>
        /// Primes GlobalSetting and Settings from the stored connection record. A failure is only
        /// logged, so the app keeps running with the old values.
        /// </summary>
        public virtual async Task Init()
        {
            try
            {
               await GetDeviceConncted();
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("DeviceProviderBase - Init", exp.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Subclasses implement the sync itself, the timed trigger, permission handling and the
        /// check and install of any app the provider needs.
        /// </summary>
        public abstract Task Sync(CancellationToken token);

        public abstract Task RunSyncAsService(bool ignoreTime);

        public abstract Task<bool> HasPermissions();

        public abstract Task<bool> RequestPermissions();

        public abstract bool AreDependenciesMissing();

        public abstract void InstallDependencies();

        /// <summary>
        /// Returns null if the service call throws. On success it updates three shared values as a
        /// side effect, which the timing methods below read.
        /// </summary>
        public virtual async Task<DeviceConnected> GetDeviceConncted()
        {
            DeviceConnected result = null;
            try
            {
                result = await _deviceService.GetDeviceConnected(ProviderId);
                GlobalSetting.IsDeviceConnected = result.Status == DeviceConnectedStatus.Connected;
                Settings.LastDevicesSyncDateTime = result.SyncEndDate;
                Settings.SyncTimerMinutes = result.SyncTimerMinutes;
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("DeviceProviderBase - GetDeviceConncted", exp.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// Works only when permissions are already held; it never requests them. It reuses the
        /// existing record, stamps the connect time, resets DisconnectedDate to a fixed value and
        /// marks it Connected before saving.
        /// </summary>
        public virtual async Task<bool> Connect()
        {
            bool result = false;
            try
            {
                if (await HasPermissions())
                {
                    DeviceConnected deviceConnected = await GetDeviceConncted();
                    deviceConnected.ConnectedDate = DateTime.UtcNow;
                    deviceConnected.DeviceProviderId = ProviderId;
                    deviceConnected.DisconnectedDate = new DateTime(1900, 1, 1);
                    deviceConnected.Status = DeviceConnectedStatus.Connected;

                    await _deviceService.SaveDeviceConnected(deviceConnected);
                    GlobalSetting.IsDeviceConnected = true;
                    // Runs only after the save succeeded, so a failed save never starts a
                    // schedule.
                    DeviceHelper.SetupSyncSchedule();
                    result = true;
                }
                else
                {
                    // Without permissions the user sees an alert and the method returns false.
                    await Application.Current.MainPage.DisplayAlert(AppResources.StringInfo, AppResources.ErrorPermissionsRequired, AppResources.LabelOk);
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("DeviceProviderBase - Connect", exp.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// Also clears the local running flag and sets IsValidateDevicePermissionsAgain, so
        /// permissions are checked again on the next connect.
        /// </summary>
        public virtual async Task<bool> Disconnect()
        {
            bool result = false;
            try
            {
                DeviceConnected deviceConnected = await GetDeviceConncted();
                deviceConnected.DeviceProviderId = ProviderId;
                deviceConnected.DisconnectedDate = DateTime.UtcNow;
                deviceConnected.Status = DeviceConnectedStatus.Disconnected;

                await _deviceService.SaveDeviceConnected(deviceConnected);
                GlobalSetting.IsDeviceConnected = false;
                GlobalSetting.IsDevicesSyncRunning = false;
                GlobalSetting.IsValidateDevicePermissionsAgain = true;
                result = true;
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("DeviceProviderBase - Disconnect", exp.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        public virtual async Task<DeviceConnectedStatus> GetDeviceStatus()
        {
            DeviceConnected result = await GetDeviceConncted();
            return result?.Status ?? DeviceConnectedStatus.Disconnected;
        }

        public virtual async Task<bool> IsSynced()
        {
            DeviceConnected result = await GetDeviceConncted();
            return result?.IsSynced ?? false;
        }

        /// <summary>
        /// Trusts the local running flag for up to 10 calls in a row before asking the server. For
        /// example, with the flag true, calls 1 to 10 return true at once, and the 11th resets the
        /// count and queries the service. When the flag is false, every call reaches the service.
        /// </summary>
        public virtual async Task<bool> IsSyncRunning()
        {
            GlobalSetting.SynRunningCount = GlobalSetting.SynRunningCount + 1;
            if (GlobalSetting.IsDevicesSyncRunning && GlobalSetting.SynRunningCount <= 10)
            {
                return true;
            }
            GlobalSetting.SynRunningCount = 0;
            Models.Generic.BooleanResult result = await _deviceService.IsSyncRunning(ProviderId);
            GlobalSetting.IsDevicesSyncRunning = result.Result;

            return GlobalSetting.IsDevicesSyncRunning;
        }

        /// <summary>
        /// Minutes left equal the timer length minus the minutes since the last sync. For example,
        /// a timer of 60 with the last sync 45 minutes ago gives 15. At 70 minutes ago the result
        /// would be -10, which triggers a refresh of the record and a recompute. The result can
        /// still be negative after the refresh.
        /// </summary>
        public virtual async Task<int> GetNextSyncMinutesLeft()
        {
            int minutesLeft = (Settings.SyncTimerMinutes - DateTimeUtility.GetMinutesDiff(Settings.LastDevicesSyncDateTime, DateTime.UtcNow));
            if (minutesLeft < 0  || GlobalSetting.IsDevicesSyncTimerRequiredUpdate)
            {
                await GetDeviceConncted();
                minutesLeft = (Settings.SyncTimerMinutes - DateTimeUtility.GetMinutesDiff(Settings.LastDevicesSyncDateTime, DateTime.UtcNow));
                GlobalSetting.IsDevicesSyncTimerRequiredUpdate = false;
            }
            return minutesLeft;
        }

        /// <summary>
        /// Zero minutes left counts as due.
        /// </summary>
        public virtual async Task<bool> IsSyncTimePast()
        {
            int minutesLeft = await GetNextSyncMinutesLeft();
            return minutesLeft <= 0;
        }

        /// <summary>
        /// True if any of the twelve lists has at least one entry. A null list counts as empty, but
        /// userHealthData itself must not be null.
        /// </summary>
        public virtual bool HasData(UserHealthData userHealthData)
        {
            bool result = false;
            if (userHealthData.Steps != null && userHealthData.Steps.Count > 0)
            {
                result = true;
            }
            if (userHealthData.Water != null && userHealthData.Water.Count > 0)
            {
                result = true;
            }
            if (userHealthData.HeartRate != null && userHealthData.HeartRate.Count > 0)
            {
                result = true;
            }
            if (userHealthData.BloodPressure != null && userHealthData.BloodPressure.Count > 0)
            {
                result = true;
            }
            if (userHealthData.BMI != null && userHealthData.BMI.Count > 0)
            {
                result = true;
            }
            if (userHealthData.Height != null && userHealthData.Height.Count > 0)
            {
                result = true;
            }
            if (userHealthData.Weight != null && userHealthData.Weight.Count > 0)
            {
                result = true;
            }
            if (userHealthData.Sleep != null && userHealthData.Sleep.Count > 0)
            {
                result = true;
            }
            if (userHealthData.Calories != null && userHealthData.Calories.Count > 0)
            {
                result = true;
            }
            if (userHealthData.BloodGlucose != null && userHealthData.BloodGlucose.Count > 0)
            {
                result = true;
            }
            if (userHealthData.BodyTemprature != null && userHealthData.BodyTemprature.Count > 0)
            {
                result = true;
            }
            if (userHealthData.BloodOxygen != null && userHealthData.BloodOxygen.Count > 0)
            {
                result = true;
            }

            return result;
        }
    }
}
