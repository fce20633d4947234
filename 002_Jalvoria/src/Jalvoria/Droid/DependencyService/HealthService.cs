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
    public class HealthService : IHealthService
    {
        /// <summary>MainActivity's request code for the Google sign-in result.</summary>
        const int RequestOAuth = 1;

        /// <summary>The Fit data type and field that hold each kind of reading.</summary>
        internal static readonly Dictionary<HealthDataType, (DataType Type, string Field)> FitFields = new Dictionary<HealthDataType, (DataType, string)>
        {
            { HealthDataType.StepCount, (DataType.TypeStepCountDelta, "steps") },
            { HealthDataType.Calories, (DataType.TypeCaloriesExpended, "calories") },
            { HealthDataType.HeartRate, (DataType.TypeHeartRateBpm, "bpm") },
            { HealthDataType.BloodPressureSystolic, (DataType.TypeBloodPressure, "blood_pressure_systolic") },
            { HealthDataType.BloodPressureDiastolic, (DataType.TypeBloodPressure, "blood_pressure_diastolic") },
            { HealthDataType.BloodGlucose, (DataType.TypeBloodGlucose, "blood_glucose_level") },
            { HealthDataType.BloodOxygen, (DataType.TypeOxygenSaturation, "oxygen_saturation") },
            { HealthDataType.BodyTemperature, (DataType.TypeBodyTemperature, "body_temperature") },
            { HealthDataType.Height, (DataType.TypeHeight, "height") },
            { HealthDataType.Weight, (DataType.TypeWeight, "weight") },
            { HealthDataType.Water, (DataType.TypeHydration, "volume") }
        };

        public bool IsAvailable()
        {
            return CheckGooglePlayServicesStatus();
        }

        public bool CheckGooglePlayServicesStatus()
        {
            return GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Android.App.Application.Context) == ConnectionResult.Success;
        }

        public bool IsGooglefitInstalled()
        {
            return Fitness.IsInstalled(Android.App.Application.Context);
        }

        public bool IsDataTypeAvailable(HealthDataType healthDataType)
        {
            return FitFields.ContainsKey(healthDataType);
        }

        public Task<bool> RequestPermissionAsync(params HealthDataType[] dataTypes)
        {
            if (!IsPermissionGivenAsync(dataTypes))
            {
                var account = GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context);
                GoogleSignIn.RequestPermissions(CrossCurrentActivity.Current.Activity, RequestOAuth, account, FitTypes(dataTypes));
            }
            return Task.FromResult(IsPermissionGivenAsync(dataTypes));
        }

        public bool IsPermissionGivenAsync(params HealthDataType[] dataTypes)
        {
            return GoogleSignIn.HasPermissions(GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context), FitTypes(dataTypes));
        }

        public IHealthDataReader DataReader()
        {
            return new HealthDataReader(DateTime.MinValue, DateTime.UtcNow, null);
        }

        public void PromptInstallGoogleFit()
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Fitness.AppPackageName));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        static DataType[] FitTypes(HealthDataType[] dataTypes)
        {
            return dataTypes.Where(FitFields.ContainsKey).Select(type => FitFields[type].Type).Distinct().ToArray();
        }
    }

    public class HealthDataReader : IHealthDataReader
    {
        readonly DateTime _startDate;
        readonly DateTime _endDate;
        readonly List<TimePeriod> _times;

        public HealthDataReader(DateTime startDate, DateTime endDate, List<TimePeriod> times)
        {
            _startDate = startDate;
            _endDate = endDate;
            _times = times;
        }

        public IHealthDataReader DateRange(DateTime startDate, DateTime endDate)
        {
            return new HealthDataReader(startDate, endDate, null);
        }

        public IHealthDataReader DateRange(DateTime startDate, DateTime endDate, List<TimePeriod> times)
        {
            return new HealthDataReader(startDate, endDate, times);
        }

        public IReadOnlyDictionary<HealthDataType, Task<IEnumerable<HealthData>>> Read(params HealthDataType[] healthDataType)
        {
            return healthDataType.Distinct().ToDictionary(type => type, async type => (await Points(type))
                .Select(point => new HealthData { StartDate = point.Start, EndDate = point.End, Value = point.Value }));
        }

        public IReadOnlyDictionary<HealthDataType, Task<IEnumerable<AggregatedHealthData>>> ReadAggregate(AggregateTime aggregateTime, params HealthDataType[] healthDataType)
        {
            return healthDataType.Distinct().ToDictionary(type => type, async type => Aggregate(await Points(type), aggregateTime));
        }

        async Task<List<(DateTime Start, DateTime End, double Value)>> Points(HealthDataType type)
        {
            var (fitType, field) = HealthService.FitFields[type];
            var account = GoogleSignIn.GetLastSignedInAccount(Android.App.Application.Context);
            var points = await Fitness.GetHistoryClient(Android.App.Application.Context, account).ReadDataAsync(fitType, _startDate, _endDate);
            return points.Where(point => point.Values.ContainsKey(field))
                .Select(point => (point.StartTime, point.EndTime, point.Values[field]))
                .OrderBy(point => point.StartTime)
                .ToList();
        }

        /// <summary>One bucket a period of the aggregate time, split into the time periods of the day when given.</summary>
        IEnumerable<AggregatedHealthData> Aggregate(List<(DateTime Start, DateTime End, double Value)> points, AggregateTime aggregateTime)
        {
            var periods = _times != null && _times.Count > 0 ? _times : new List<TimePeriod> { new TimePeriod { StartTime = TimeSpan.Zero, EndTime = TimeSpan.FromDays(1) } };
            var buckets = new List<AggregatedHealthData>();
            foreach (var group in points.GroupBy(point => BucketStart(point.Start, aggregateTime)))
            {
                foreach (var period in periods)
                {
                    var values = group.Where(point => point.Start.TimeOfDay >= period.StartTime && point.Start.TimeOfDay < period.EndTime).Select(point => point.Value).ToList();
                    if (values.Count == 0)
                    {
                        continue;
                    }
                    buckets.Add(new AggregatedHealthData
                    {
                        StartDate = group.Key,
                        EndDate = BucketEnd(group.Key, aggregateTime),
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

        static DateTime BucketStart(DateTime time, AggregateTime aggregateTime)
        {
            switch (aggregateTime)
            {
                case AggregateTime.Year:
                    return new DateTime(time.Year, 1, 1, 0, 0, 0, time.Kind);
                case AggregateTime.Month:
                    return new DateTime(time.Year, time.Month, 1, 0, 0, 0, time.Kind);
                case AggregateTime.Week:
                    return time.Date.AddDays(-(int)time.DayOfWeek);
                case AggregateTime.Hour:
                    return time.Date.AddHours(time.Hour);
                default:
                    return time.Date;
            }
        }

        static DateTime BucketEnd(DateTime start, AggregateTime aggregateTime)
        {
            switch (aggregateTime)
            {
                case AggregateTime.Year:
                    return start.AddYears(1);
                case AggregateTime.Month:
                    return start.AddMonths(1);
                case AggregateTime.Week:
                    return start.AddDays(7);
                case AggregateTime.Hour:
                    return start.AddHours(1);
                default:
                    return start.AddDays(1);
            }
        }
    }
}
