/*
 * The platform health service on Android: Google Fit through Play services. Permissions are the Fit
 * data types granted to the signed-in Google account; the reader reads the Fit history of that account
 * and groups it into buckets for the aggregate reads.
 */
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Fitness;
using Android.Gms.Fitness.Data;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Generic;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataType = Android.Gms.Fitness.Data.DataType;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.Droid.DependencyService.HealthService))]

namespace Jalvoria.Droid.DependencyService
{
    /// <summary>
    /// Registered with the Xamarin.Forms DependencyService. Availability rests on Play services
    /// alone; whether the Fit app itself is installed is checked separately by
    /// IsGooglefitInstalled.
    /// </summary>
    public class HealthService : IHealthService
    {
        /// <summary>MainActivity's request code for the Google sign-in result.</summary>
        const int RequestOAuth = 1;

        /// <summary>The Fit data type and field that hold each kind of reading.</summary>
        internal static readonly Dictionary<HealthDataType, Tuple<DataType, string>> FitFields = new Dictionary<HealthDataType, Tuple<DataType, string>>
        {
            { HealthDataType.StepCount, new Tuple<DataType, string>(DataType.TypeStepCountDelta, "steps") },
            { HealthDataType.Calories, new Tuple<DataType, string>(DataType.TypeCaloriesExpended, "calories") },
            { HealthDataType.HeartRate, new Tuple<DataType, string>(DataType.TypeHeartRateBpm, "bpm") },
            { HealthDataType.BloodPressureSystolic, new Tuple<DataType, string>(DataType.TypeBloodPressure, "blood_pressure_systolic") },
            { HealthDataType.BloodPressureDiastolic, new Tuple<DataType, string>(DataType.TypeBloodPressure, "blood_pressure_diastolic") },
            { HealthDataType.BloodGlucose, new Tuple<DataType, string>(DataType.TypeBloodGlucose, "blood_glucose_level") },
            { HealthDataType.BloodOxygen, new Tuple<DataType, string>(DataType.TypeOxygenSaturation, "oxygen_saturation") },
            { HealthDataType.BodyTemperature, new Tuple<DataType, string>(DataType.TypeBodyTemperature, "body_temperature") },
            { HealthDataType.Height, new Tuple<DataType, string>(DataType.TypeHeight, "height") },
            { HealthDataType.Weight, new Tuple<DataType, string>(DataType.TypeWeight, "weight") },
            { HealthDataType.Water, new Tuple<DataType, string>(DataType.TypeHydration, "volume") }
        };

        public bool IsAvailable()
        {
            return CheckGooglePlayServicesStatus();
        }

        public bool CheckGooglePlayServicesStatus()
        {
            // Any status other than Success, including ones the person could resolve by updating
            // Play services, counts as unavailable.
            return GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context) == ConnectionResult.Success;
        }

        public bool IsGooglefitInstalled()
        {
            return Fitness.IsInstalled(Android.App.Application.Context);
        }

        public bool IsDataTypeAvailable(HealthDataType healthDataType)
        {
            // A type counts as available whenever it has an entry in FitFields; the account's
            // permissions are not consulted.
            return FitFields.ContainsKey(healthDataType);
        }

        public Task<bool> RequestPermissionAsync(params HealthDataType[] dataTypes)
        {
            if (!IsPermissionGivenAsync(dataTypes))
            {
                var account = GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context);
                // Starts the Google sign-in consent flow over the current activity. Its answer
                // comes back to that activity's OnActivityResult under RequestOAuth and is not
                // awaited here.
                GoogleSignIn.RequestPermissions(CrossCurrentActivity.Current.Activity, RequestOAuth, account, FitTypes(dataTypes));
            }
            // This is checked straight after the flow is launched, so a request that opened the
            // consent screen yields false: the person has not answered yet.
            return Task.FromResult(IsPermissionGivenAsync(dataTypes));
        }

        public bool IsPermissionGivenAsync(params HealthDataType[] dataTypes)
        {
            return GoogleSignIn.HasPermissions(GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context), FitTypes(dataTypes));
        }

        public IHealthDataReader DataReader()
        {
            // The default reader spans from DateTime.MinValue to the current UTC time, with no day
            // periods.
            return new HealthDataReader(DateTime.MinValue, DateTime.UtcNow, null);
        }

        public void PromptInstallGoogleFit()
        {
            // Opens the store listing for the Fit package so the person can install it.
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Fitness.AppPackageName));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        static DataType[] FitTypes(HealthDataType[] dataTypes)
        {
            // Keeps only mapped types and merges duplicates. For example, BloodPressureSystolic
            // and BloodPressureDiastolic both map to the blood pressure type, so asking for both
            // gives one entry.
            return dataTypes.Where(FitFields.ContainsKey).Select(type => FitFields[type].Item1).Distinct().ToArray();
        }
    }

    /// <summary>
    /// A reader never changes after construction: each DateRange call returns a new reader, and
    /// reads use only its dates and periods.
    /// </summary>
    public class HealthDataReader : IHealthDataReader
    {
        readonly DateTime _startDate;
        readonly DateTime _endDate;
        /// <summary>
        /// Optional day periods; Aggregate treats null or empty as a single whole-day period.
        /// </summary>
        readonly List<TimePeriod> _times;

        public HealthDataReader(DateTime startDate, DateTime endDate, List<TimePeriod> times)
        {
            _startDate = startDate;
            _endDate = endDate;
            _times = times;
        }

        public IHealthDataReader DateRange(DateTime startDate, DateTime endDate)
        {
            // Carries no periods, so aggregates from this reader come out as whole-day buckets.
            return new HealthDataReader(startDate, endDate, null);
        }

        public IHealthDataReader DateRange(DateTime startDate, DateTime endDate, List<TimePeriod> times)
        {
            return new HealthDataReader(startDate, endDate, times);
        }

        public IReadOnlyDictionary<HealthDataType, Task<IEnumerable<HealthData>>> Read(params HealthDataType[] healthDataType)
        {
            // Distinct keeps ToDictionary from meeting a duplicate key. Each type gets its own
            // task, started at once; an unmapped type faults only its own task, with
            // KeyNotFoundException when awaited, and not this call.
            return healthDataType.Distinct().ToDictionary(type => type, async type => (await Points(type)).AsEnumerable());
        }

        public IReadOnlyDictionary<HealthDataType, Task<IEnumerable<AggregatedHealthData>>> ReadAggregate(AggregateTime aggregateTime, params HealthDataType[] healthDataType)
        {
            // Same shape as Read, with each type's sorted points turned into day buckets by
            // Aggregate.
            return healthDataType.Distinct().ToDictionary(type => type, async type => Aggregate(await Points(type)));
        }

        async Task<List<HealthData>> Points(HealthDataType type)
        {
            // The entry supplies both the Fit data type to read and the field to take from each
            // point; an unmapped type throws here.
            var fitField = HealthService.FitFields[type];
            var account = GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context);
            // Reads the last signed-in account's history for that data type between the reader's
            // start and end dates.
            var points = await Fitness.GetHistoryClient(Android.App.Application.Context, account).ReadDataAsync(fitField.Item1, _startDate, _endDate);
            // Points that lack the wanted field are dropped. Blood pressure points carry both
            // systolic and diastolic fields, so each of those two types takes its own field from
            // the same points. Results are sorted by start time.
            return points.Where(point => point.Values.ContainsKey(fitField.Item2))
                .Select(point => new HealthData { StartDate = point.StartTime, EndDate = point.EndTime, Value = point.Values[fitField.Item2] })
                .OrderBy(point => point.StartDate)
                .ToList();
        }

        /// <summary>One bucket a day (the app aggregates by the day only), split into the time periods of the day when given.</summary>
        IEnumerable<AggregatedHealthData> Aggregate(List<HealthData> points)
        {
            // With no periods given, one period from 00:00 to 24:00 is used, so each day yields at
            // most one bucket.
            var periods = _times != null && _times.Count > 0 ? _times : new List<TimePeriod> { new TimePeriod { StartTime = TimeSpan.Zero, EndTime = TimeSpan.FromDays(1) } };
            var buckets = new List<AggregatedHealthData>();
            // Points are grouped by the calendar date of their start time, so a reading that
            // starts before midnight and ends after it counts only for the earlier day.
            foreach (var group in points.GroupBy(point => point.StartDate.Date))
            {
                foreach (var period in periods)
                {
                    // Period bounds include the start and exclude the end. With periods
                    // 06:00–12:00 and 12:00–18:00, a point at 12:00 falls only in the second, and
                    // a point at 19:00 falls in neither and is left out.
                    var values = group.Where(point => point.StartDate.TimeOfDay >= period.StartTime && point.StartDate.TimeOfDay < period.EndTime).Select(point => point.Value).ToList();
                    if (values.Count == 0)
                    {
                        // A period with no points gives no bucket at all, rather than a bucket of
                        // zeros.
                        continue;
                    }
                    // Every bucket spans the whole day whatever its period, and only Period tells
                    // the periods apart. For example, values 70, 80 and 90 give Min 70, Max 90,
                    // Sum 240 and Average 80.
                    buckets.Add(new AggregatedHealthData
                    {
                        StartDate = group.Key,
                        EndDate = group.Key.AddDays(1),
                        Period = period.Period,
                        Min = values.Min(),
                        Max = values.Max(),
                        Sum = values.Sum(),
                        Average = values.Average()
                    });
                }
            }
            return buckets;
        }
    }
}
