/*
 * Provider for the phone's fitness service on Android, which plugs the platform health service
 * into the DeviceProviderBase flow. RunSyncAsService is the timed entry point: it checks the
 * connection, account, platform, timer, installation and permissions, then posts a start message
 * instead of calling Sync directly. Sync reads each reading type from its own last-synced date up
 * to now and normalises the units. It then bundles the lists into one UserHealthData and uploads
 * it, or, if nothing was read, closes the sync on the connection record itself. Three private
 * readers turn health-service results into app models and drop non-positive values.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Messages;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Devices.Providers
{
    public class GoogleFit : DeviceProviderBase
    {
        private IHealthService _healthService = null;
        /// <summary>
        /// Resolved again here because the base class field is private.
        /// </summary>
        private IDeviceService _deviceService = null;
        private string providerId = "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F";

        /// <summary>
        /// The types whose permissions are checked and requested. Sync reads exactly these types.
        /// </summary>
        private HealthDataType[] _healthDataTypes;

        public GoogleFit() : base()
        {
            _deviceService = ViewModelLocator.Resolve<IDeviceService>();

            // Gets the platform implementation registered with Xamarin.Forms DependencyService.
            _healthService = DependencyService.Get<IHealthService>();

            _healthDataTypes = new HealthDataType[] {
                HealthDataType.Water,
                HealthDataType.Weight,
                HealthDataType.Height,
                HealthDataType.StepCount,
                HealthDataType.BodyTemperature,
                HealthDataType.HeartRate,
                HealthDataType.BloodOxygen,
                HealthDataType.BloodGlucose,
                HealthDataType.BloodPressureDiastolic,
                HealthDataType.BloodPressureSystolic
            };
            Name = AppResources.StringGoogleFit;
            ProviderId = "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F";
            // The key must exist in the application resources and hold a FileImageSource, or
            // construction throws.
            Logo = (FileImageSource)Application.Current.Resources["GoogleFitLogoImage"];
        }

        /// <summary>
        /// Records a positive result in Settings, which Sync checks before reading anything. A
        /// false result leaves the stored setting untouched.
        /// </summary>
        public override async Task<bool> HasPermissions()
        {
            bool result = false;
            try
            {
                bool canRun = _healthService.IsPermissionGivenAsync(_healthDataTypes);
                if (canRun)
                {
                    Settings.IsGoogleFitPermissionsGiven = true;
                    result = true;
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("GoogleFit - CheckPermissions", exp.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// Stores a granted result in the same setting that HasPermissions uses.
        /// </summary>
        public override async Task<bool> RequestPermissions()
        {
            bool result = false;
            try
            {
                result = await _healthService.RequestPermissionAsync(_healthDataTypes);
                if (result)
                {
                    Settings.IsGoogleFitPermissionsGiven = true;
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("GoogleFit - Request Permissions", exp.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// Caches the installed state in Settings for Sync's guard, then returns the inverse, so
        /// true means the app is not installed.
        /// </summary>
        public override bool AreDependenciesMissing()
        {
            bool result = _healthService.IsGooglefitInstalled();
            Settings.IsGoogleFitInstalled = result;
            return !result;
        }

        public override void InstallDependencies()
        {
            _healthService.PromptInstallGoogleFit();
        }

        public override async Task Sync(CancellationToken token)
        {
            // Returns early when the base check reports a sync in progress, which may come from
            // the cached local flag.
            bool isSyncRunning = await IsSyncRunning();
            if (isSyncRunning)
            {
                return;
            }

            // The token is passed only to Task.Run, so it can cancel the work before it starts but
            // not once it is running.
            await Task.Run(async () =>
            {
                DeviceConnected deviceConnected = null;
                try
                {
                    // Set first so that concurrent IsSyncRunning calls return true at once.
                    GlobalSetting.IsDevicesSyncRunning = true;

                    IDeviceService _deviceService = ViewModelLocator.Resolve<IDeviceService>();
                    deviceConnected = await GetDeviceConncted();
                    // All four conditions must hold. Otherwise nothing is read, and the finally
                    // block resets the local flags.
                    if (deviceConnected != null && !deviceConnected.SyncRunning && deviceConnected.Status == DeviceConnectedStatus.Connected && Settings.IsGoogleFitPermissionsGiven && Settings.IsGoogleFitInstalled)
                    {
                        // Marks the record as running on the server before any reading, so other
                        // callers see the sync in progress.
                        deviceConnected.SyncRunning = true;
                        deviceConnected.SyncStartDate = DateTime.UtcNow;
                        deviceConnected.SyncLastUpdate = DateTime.UtcNow;
                        GlobalSetting.SynRunningCount = 0;
                        await _deviceService.SaveDeviceConnected(deviceConnected);


                        // Each type is read from its own last-synced date to the same endDate.
                        DateTime heartRateSyncedDate = deviceConnected.HeartRateSyncedDate;
                        DateTime bloodOxygenSyncedDate = deviceConnected.BloodOxygenSyncedDate;
                        DateTime bloodPressureSyncedDate = deviceConnected.BloodPressureSyncedDate;
                        DateTime bmiSyncedDate = deviceConnected.BMISyncedDate;
                        DateTime bloodGlucoseSyncedDate = deviceConnected.BloodGlucoseSyncedDate;
                        DateTime bodyTempratureSyncedDate = deviceConnected.BodyTempratureSyncedDate;
                        DateTime caloriesSyncedDate = deviceConnected.CaloriesSyncedDate;
                        DateTime heightSyncedDate = deviceConnected.HeightSyncedDate;
                        DateTime sleepSyncedDate = deviceConnected.SleepSyncedDate;
                        DateTime stepSyncedDate = deviceConnected.StepSyncedDate;
                        DateTime waterSyncedDate = deviceConnected.WaterSyncedDate;
                        DateTime weightSyncedDate = deviceConnected.WeightSyncedDate;

                        DateTime endDate = DateTime.UtcNow;
                        IHealthKitData healthKitData = DependencyService.Get<IHealthKitData>();
                        UserHealthData userHealthData = new UserHealthData();

                        IHealthService healthService = DependencyService.Get<IHealthService>();

                        // Heart rate is read as daily min, average and max, limited by the
                        // record's HeartRateTimings.
                        IHealthDataReader dataReader = healthService.DataReader().DateRange(heartRateSyncedDate, endDate, deviceConnected.HeartRateTimings);
                        // Creates a fresh UserHealthData that holds only heart rate; the other
                        // lists are assigned below.
                        userHealthData = new UserHealthData { HeartRate = await GetGoogleFitAggregatedDataByType(dataReader, new[] { HealthDataType.HeartRate }, "bpm") };

                        // When steps were last synced earlier today, the read starts at today's
                        // midnight so that the whole of today's daily sum is fetched. For example,
                        // a last sync at 14:30 today starts the range at 00:00 today.
                        if (stepSyncedDate.Date == endDate.Date)
                        {
                            stepSyncedDate = stepSyncedDate.Date;
                        }
                        dataReader = healthService.DataReader().DateRange(stepSyncedDate, endDate);
                        userHealthData.Steps = await GetGoogleFitAggregatedSumDataByType(dataReader, new[] { HealthDataType.StepCount }, "steps");

                        // Systolic and diastolic readings share one reader and one date range.
                        dataReader = healthService.DataReader().DateRange(bloodPressureSyncedDate, endDate);
                        userHealthData.BloodPressureSystolic = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.BloodPressureSystolic }, "mmHg");
                        userHealthData.BloodPressureDiastolic = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.BloodPressureDiastolic }, "mmHg");

                        List<BloodPressureData> bloodPressureData = new List<BloodPressureData>();
                        // Pairs readings by index: the i-th systolic with the i-th diastolic,
                        // dated by the systolic entry. Pairing stops at the end of the shorter
                        // list.
                        for (int i = 0; i < userHealthData.BloodPressureSystolic.Count && i < userHealthData.BloodPressureDiastolic.Count; i++)
                        {
                            BloodPressureData bpData = new BloodPressureData();

                            bpData.SystolicReading = userHealthData.BloodPressureSystolic[i].Value;
                            bpData.DiastolicReading = userHealthData.BloodPressureDiastolic[i].Value;
                            bpData.RecordDate = userHealthData.BloodPressureSystolic[i].RecordDate;
                            bpData.Unit = "mmHg";
                            bloodPressureData.Add(bpData);
                        }
                        userHealthData.BloodPressure = bloodPressureData;

                        dataReader = healthService.DataReader().DateRange(waterSyncedDate, endDate);
                        // The service reports water in litres, and the loop changes the same
                        // objects to millilitres. For example, 0.25 L becomes 250 ml.
                        List<NumericFieldData> waterData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.Water }, "L");
                        List<NumericFieldData> waterDataWithMl = new List<NumericFieldData>();
                        foreach (var data in waterData)
                        {
                            data.Value = data.Value*1000;
                            data.Unit = "ml";
                            waterDataWithMl.Add(data);
                        }
                        userHealthData.Water = waterDataWithMl;

                        dataReader = healthService.DataReader().DateRange(heightSyncedDate, endDate);
                        // Metres are converted to centimetres, so 1.75 m becomes 175 cm.
                        List<NumericFieldData> heightData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.Height }, "m");
                        List<NumericFieldData> heightDataCm = new List<NumericFieldData>();
                        foreach (var data in heightData)
                        {
                            data.Value = data.Value * 100;
                            data.Unit = "cm";
                            heightDataCm.Add(data);
                        }
                        userHealthData.Height = heightDataCm;

                        dataReader = healthService.DataReader().DateRange(weightSyncedDate, endDate);
                        // Only the unit label changes, from "kgs" to "kg"; the value stays as
                        // read.
                        List<NumericFieldData> weightData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.Weight }, "kgs");
                        List<NumericFieldData> weightDataCm = new List<NumericFieldData>();
                        foreach (var data in weightData)
                        {
                            data.Unit = "kg";
                            weightDataCm.Add(data);
                        }
                        userHealthData.Weight = weightDataCm;

                        dataReader = healthService.DataReader().DateRange(bloodGlucoseSyncedDate, endDate);
                        // Glucose, temperature and oxygen are copied unchanged in the unit given
                        // to the reader.
                        List<NumericFieldData> bloodGlucoseData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.BloodGlucose }, "mmol/L");
                        List<NumericFieldData> bloodGlucoseDataMG = new List<NumericFieldData>();
                        foreach (var data in bloodGlucoseData)
                        {
                            bloodGlucoseDataMG.Add(data);
                        }
                        userHealthData.BloodGlucose = bloodGlucoseDataMG;

                        dataReader = healthService.DataReader().DateRange(bodyTempratureSyncedDate, endDate);
                        List<NumericFieldData> tempratureData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.BodyTemperature }, "c");
                        List<NumericFieldData> tempratureDataC = new List<NumericFieldData>();
                        foreach (var data in tempratureData)
                        {
                            tempratureDataC.Add(data);
                        }
                        userHealthData.BodyTemprature = tempratureDataC;

                        dataReader = healthService.DataReader().DateRange(bloodOxygenSyncedDate, endDate);
                        List<NumericFieldData> bloodOxygenData = await GetGoogleFitDataByType(dataReader, new[] { HealthDataType.BloodOxygen }, "%");
                        List<NumericFieldData> bloodOxygenDataPer = new List<NumericFieldData>();
                        foreach (var data in bloodOxygenData)
                        {
                            bloodOxygenDataPer.Add(data);
                        }
                        userHealthData.BloodOxygen = bloodOxygenDataPer;

                        // When there is data, this method uploads it without closing the record.
                        // Only the empty branch and the catch block mark the sync ended here.
                        if (HasData(userHealthData))
                        {
                            await _deviceService.SyncGoogleFit(userHealthData);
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
                catch (Exception exp)
                {
                    // A sign-in failure is recognised by its message text and disconnects the
                    // provider, so timed runs stop until it is reconnected.
                    if (exp.ToString().Contains("user must be signed in"))
                    {
                        await Disconnect();
                    }
                    await EventLogHelper.LogEvent("UserHealthDataSyncHelper - SyncGoogleFitData", exp.ToString(), EventLogSeverity.Error);
                    // Ends the sync on the record even after a failure, so the server does not
                    // keep it marked as running.
                    if (deviceConnected != null)
                    {
                        deviceConnected.SyncRunning = false;
                        deviceConnected.SyncEndDate = DateTime.UtcNow;
                        deviceConnected.SyncLastUpdate = DateTime.UtcNow;
                        await _deviceService.SaveDeviceConnected(deviceConnected);
                    }
                }
                finally
                {
                    // Runs on every path, including the early exit at the guard. It forces the
                    // next timer read to refresh from the server and clears the local running
                    // flag.
                    GlobalSetting.IsDevicesSyncTimerRequiredUpdate = true;
                    GlobalSetting.IsDevicesSyncRunning = false;
                }
            }, token);
        }

        /// <summary>
        /// Runs only when a device is connected. It starts a sync by message, requests permissions,
        /// or disconnects when the fitness app is missing.
        /// </summary>
        public override async Task RunSyncAsService(bool ignoreTime)
        {
            
            if (GlobalSetting.IsDeviceConnected)
            {
                // A set SubUsername or a non-Android platform skips the sync even when ignoreTime
                // is true.
                bool skipSync =  !String.IsNullOrWhiteSpace(Settings.SubUsername) || (Device.RuntimePlatform != Device.Android);
                if (!skipSync)
                {
                    // Passing ignoreTime true bypasses only the timer check.
                    skipSync = (!await IsSyncTimePast() && !ignoreTime);
                }

                if (skipSync)
                {
                    return;
                }

                // If the fitness app is not installed, the provider disconnects instead of
                // syncing.
                if (!AreDependenciesMissing())
                {
                    bool hasPermissions = await HasPermissions();
                    if (hasPermissions)
                    {
                        // Only posts the message; the sync runs wherever
                        // StartUserHealthDataSyncGoogleFit is handled.
                        MessagingCenter.Send(new StartUserHealthDataSync(), "StartUserHealthDataSyncGoogleFit");
                    }
                    else
                    {
                        // No sync this round. If the user grants permissions, a later run will
                        // pass the check.
                        bool permissionsGranted = await RequestPermissions();
                    }
                }
                else
                {
                    await Disconnect();
                }
            }
        }

        #region get methods
        /// <summary>
        /// Reads daily sums and keeps only days with a positive sum, each dated by its bucket
        /// start. A day with 0 steps or no sum is left out.
        /// </summary>
        private async Task<List<NumericFieldData>> GetGoogleFitAggregatedSumDataByType(IHealthDataReader dataReader, HealthDataType[] dataTypes, string unit)
        {
            List<NumericFieldData> values = new List<NumericFieldData>();
            // ReadAggregate returns one task per type. The tasks are awaited one at a time, and
            // null tasks or results are skipped.
            IReadOnlyDictionary <HealthDataType, Task<IEnumerable<AggregatedHealthData>>> readTasks = dataReader.ReadAggregate(AggregateTime.Day, dataTypes);

            foreach (var readTask in readTasks)
            {
                if (readTask.Value != null)
                {
                    var results = await readTask.Value;
                    if (results != null)
                    {
                        foreach (var result in results)
                        {
                            NumericFieldData data = null;
                            if (result.Sum.HasValue)
                            {
                                if (result.Sum.Value > 0)
                                {
                                    data = new NumericFieldData();
                                    data.RecordDate = result.StartDate;
                                    data.Value = result.Sum.Value;
                                    data.Unit = unit;
                                    values.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Reads daily min, average and max. A missing value keeps its default, and a day is kept
        /// only if at least one of the three is positive.
        /// </summary>
        private async Task<List<AggregateFieldData>> GetGoogleFitAggregatedDataByType(IHealthDataReader dataReader, HealthDataType[] dataTypes, string unit)
        {
            List<AggregateFieldData> values = new List<AggregateFieldData>();
            IReadOnlyDictionary<HealthDataType, Task<IEnumerable<AggregatedHealthData>>> readTasks = dataReader.ReadAggregate(AggregateTime.Day, dataTypes);

            foreach (var readTask in readTasks)
            {
                if (readTask.Value != null)
                {
                    var results = await readTask.Value;
                    if (results != null)
                    {
                        foreach (var result in results)
                        {
                            AggregateFieldData data  = new AggregateFieldData();
                            if (result.Min.HasValue)
                            {
                                data.Min = result.Min.Value;
                            }
                            if (result.Average.HasValue)
                            {
                                data.Average = result.Average.Value;
                            }
                            if (result.Max.HasValue)
                            {
                                data.Max = result.Max.Value;
                            }
                            data.StartDate = result.StartDate;
                            data.EndDate = result.EndDate;
                            data.Unit = unit;
                            data.Period = result.Period;

                            if ((data.Min > 0) || (data.Max > 0) || (data.Average > 0))
                            {
                                values.Add(data);
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Reads raw samples rather than aggregates and keeps only those with a positive value,
        /// dated by StartDate.
        /// </summary>
        private async Task<List<NumericFieldData>> GetGoogleFitDataByType(IHealthDataReader dataReader, HealthDataType[] dataTypes, string unit)
        {
            List<NumericFieldData> values = new List<NumericFieldData>();
            IReadOnlyDictionary<HealthDataType, Task<IEnumerable<HealthData>>> readTasks = dataReader.Read(dataTypes);

            foreach (var readTask in readTasks)
            {
                if (readTask.Value != null)
                {
                    var results = await readTask.Value;
                    if (results != null)
                    {
                        foreach (var result in results)
                        {
                            NumericFieldData data = null;
                            if (result.Value > 0)
                            {
                                data = new NumericFieldData();
                                data.RecordDate = result.StartDate;
                                data.Value = result.Value;
                                data.Unit = unit;
                                values.Add(data);
                            }
                        }
                    }
                }
            }
            return values;
        }
        #endregion
    }
}
