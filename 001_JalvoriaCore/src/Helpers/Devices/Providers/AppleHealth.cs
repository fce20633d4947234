/*
 * Provides the Apple Health data source, reading health metrics through the platform's
 * IHealthKitData service and saving them through IDeviceService. RunSyncAsService is the
 * gatekeeper: it checks the global connection flag, the user, the platform, the sync interval and
 * permissions, then sends a StartUserHealthDataSync message instead of syncing directly. Sync
 * guards against overlap with IsSyncRunning and the GlobalSetting.IsDevicesSyncRunning flag. It
 * marks the stored DeviceConnected record as running, fetches each metric from its own last-synced
 * date up to now, and hands the result on or resets the record.
 */
using Jalvoria.Core.Models.Devices;
using System;
using System.Threading;
using System.Threading.Tasks;
using Jalvoria.Core.Services.Devices;
using Xamarin.Forms;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Models;
using Jalvoria.Messages;

namespace Jalvoria.Core.Helpers.Devices.Providers
{
	public class AppleHealth : DeviceProviderBase
	{
		/// <summary>
		/// Resolved once in the constructor; the catch block in Sync uses this field to save the
		/// reset record.
		/// </summary>
		IDeviceService _deviceService;
		public AppleHealth() : base()
		{
			_deviceService = ViewModelLocator.Resolve<IDeviceService>(); ;
			Name = AppResources.StringAppleHealth;
			ProviderId = "DEDF6074-95EF-4C5F-B23E-BA6819439992";
			Logo = (FileImageSource)Application.Current.Resources["HealthkitLogoImage"];
		}

		public override async Task<bool> HasPermissions()
		{
			bool result = false;
			try
			{
				// Sub-users and non-phone devices never query the platform and always get false.
				if (!string.IsNullOrWhiteSpace(Settings.SubUsername) || Device.Idiom != TargetIdiom.Phone)
					return false;

				result = await DependencyService.Get<IHealthKitData>().GetHealthPermissionAsync();
			}
			catch (Exception ex)
			{
				// Any failure is logged and reported as no permission, because result keeps its
				// false default.
				await EventLogHelper.LogEvent("AppleHealth - CheckPermissions", ex.ToString(), EventLogSeverity.Error);
			}

			return result;
		}

		public override bool AreDependenciesMissing()
		{
			// Apple Health doesn't have dependencies
			return false;
		}

		public override void InstallDependencies()
		{
			// Apple Health doesn't have dependencies
		}

		/// <summary>
		/// Always reports success without prompting the user.
		/// </summary>
		public override async Task<bool> RequestPermissions()
		{
			return await Task.FromResult(true);
		}

		public override async Task Sync(CancellationToken token)
		{
			// Returns early when the base class reports a sync in progress, so two syncs never
			// overlap.
			var isSyncRunning = await IsSyncRunning();
			if (isSyncRunning)
				return;

			// Runs on the thread pool; the token only stops the work if it is cancelled before the
			// task starts.
			await Task.Run(async () =>
			{
				DeviceConnected deviceConnected = null;

				try
				{
					GlobalSetting.IsDevicesSyncRunning = true;
					IDeviceService _deviceService = ViewModelLocator.Resolve<IDeviceService>();
					deviceConnected = await GetDeviceConncted();

					// Records that are disconnected or already marked running are skipped, but the
					// finally block still clears the global flags.
					if (deviceConnected.Status == DeviceConnectedStatus.Connected && !deviceConnected.SyncRunning)
					{
						// The record is marked running and saved before any fetch, so the stored
						// state shows the sync in progress.
						deviceConnected.SyncRunning = true;
						deviceConnected.SyncStartDate = DateTime.UtcNow;
						deviceConnected.SyncLastUpdate = DateTime.UtcNow;
						GlobalSetting.SynRunningCount = 0;
						await _deviceService.SaveDeviceConnected(deviceConnected);

						var bloodGlucoseSyncedDate = deviceConnected.BloodGlucoseSyncedDate;
						var bloodOxygenSyncedDate = deviceConnected.BloodOxygenSyncedDate;
						var bloodPressureSyncedDate = deviceConnected.BloodPressureSyncedDate;
						var bmiSyncedDate = deviceConnected.BMISyncedDate;
						var bodyTempratureSyncedDate = deviceConnected.BodyTempratureSyncedDate;
						var caloriesSyncedDate = deviceConnected.CaloriesSyncedDate;
						var heartRateSyncedDate = deviceConnected.HeartRateSyncedDate;
						var heightSyncedDate = deviceConnected.HeightSyncedDate;
						var sleepSyncedDate = deviceConnected.SleepSyncedDate;
						var stepSyncedDate = deviceConnected.StepSyncedDate;
						var waterSyncedDate = deviceConnected.WaterSyncedDate;
						var weightSyncedDate = deviceConnected.WeightSyncedDate;
						// All metrics share one end time, so every range stops at the same moment.
						var endDate = DateTime.UtcNow;
						IHealthKitData healthKitHandler = DependencyService.Get<IHealthKitData>();
						UserHealthData userHealthData = new UserHealthData
						{
							HeartRate = await healthKitHandler.FetchHeartRate(heartRateSyncedDate, endDate, deviceConnected.HeartRateTimings),
							Steps = await healthKitHandler.FetchSteps(stepSyncedDate.Date, endDate),
							Water = await healthKitHandler.FetchDietaryWater(waterSyncedDate, endDate),
							BloodPressure = await healthKitHandler.FetchBloodPressure(bloodPressureSyncedDate, endDate),
							BMI = await healthKitHandler.FetchBMI(bmiSyncedDate, endDate),
							Height = await healthKitHandler.FetchHeight(heightSyncedDate, endDate),
							Weight = await healthKitHandler.FetchBodyMass(weightSyncedDate, endDate),
							Sleep = await healthKitHandler.FetchSleep(sleepSyncedDate, endDate),
							Calories = await healthKitHandler.FetchCalories(caloriesSyncedDate, endDate),
							BodyTemprature = await healthKitHandler.FetchBodyTemperature(bodyTempratureSyncedDate, endDate),
							BloodOxygen = await healthKitHandler.FetchBloodOxygen(bloodOxygenSyncedDate, endDate),
							BloodGlucose = await healthKitHandler.FetchaBloodGlucose(bloodGlucoseSyncedDate, endDate)
						};

						// When there is data, SyncHealthKit receives it and this code does not
						// reset the record; only the empty case resets it here.
						if (HasData(userHealthData))
						{
							await _deviceService.SyncHealthKit(userHealthData);
						}
						else
						{
							deviceConnected.SyncRunning = false;
							deviceConnected.SyncEndDate = DateTime.UtcNow;
							deviceConnected.SyncLastUpdate = DateTime.UtcNow;
							await _deviceService.SaveDeviceConnected(deviceConnected);
						}
					}
				}
				catch (Exception ex)
				{
					await EventLogHelper.LogEvent("UserHealthDataSyncHelper - SyncHealthKitData", ex.ToString(), EventLogSeverity.Error);
					// If the failure came before the record was loaded, there is nothing to reset
					// or save.
					if (deviceConnected != null)
					{
						deviceConnected.SyncRunning = false;
						deviceConnected.SyncEndDate = DateTime.UtcNow;
						deviceConnected.SyncLastUpdate = DateTime.UtcNow;
						await this._deviceService.SaveDeviceConnected(deviceConnected);
					}
				}
				finally
				{
					// Runs after success, failure or a skipped device, so the global running flag
					// is always cleared.
					GlobalSetting.IsDevicesSyncTimerRequiredUpdate = true;
					GlobalSetting.IsDevicesSyncRunning = false;
				}
			}, token);
		}

		public override async Task RunSyncAsService(bool ignoreTime)
		{
			if (GlobalSetting.IsDeviceConnected)
			{
				// Only the main user on an iOS phone syncs in the background.
				if (!string.IsNullOrWhiteSpace(Settings.SubUsername) || Device.RuntimePlatform != Device.iOS || Device.Idiom != TargetIdiom.Phone)
					return;

				// ignoreTime forces the sync, although the interval check still runs first.
				if (await IsSyncTimePast() || ignoreTime)
				{
					if (AreDependenciesMissing())
						return;

					if (await HasPermissions())
					{
						StartUserHealthDataSync message = new StartUserHealthDataSync { };
						MessagingCenter.Send(message, "StartUserHealthDataSyncHealthKit");
					}
				}
			}
		}
	}
}
