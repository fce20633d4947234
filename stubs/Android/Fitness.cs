// Stands in for Google Fit on the phone (Xamarin.GooglePlayServices.Fitness) and for the Fit permissions
// of Google sign-in (Xamarin.GooglePlayServices.Auth): the sign-in screen answers with the account the
// person names in $JALVORIA_GOOGLE_ACCOUNT (none: the person cancels), and the Fit history is the file
// the person names in $JALVORIA_GOOGLEFIT_FILE, a JSON array of readings such as
// {"type": "com.google.weight", "start": "2026-12-01T08:00:00Z", "weight": 72.5}: "type" names the
// data type, "start" and "end" the time, and each other number is the value of the field it names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Fitness.Data;

namespace Android.Gms.Fitness.Data
{
    public sealed class DataType : Java.Lang.Object
    {
        public static readonly DataType TypeStepCountDelta = new DataType("com.google.step_count.delta");
        public static readonly DataType TypeCaloriesExpended = new DataType("com.google.calories.expended");
        public static readonly DataType TypeHeartRateBpm = new DataType("com.google.heart_rate.bpm");
        public static readonly DataType TypeBloodPressure = new DataType("com.google.blood_pressure");
        public static readonly DataType TypeBloodGlucose = new DataType("com.google.blood_glucose");
        public static readonly DataType TypeOxygenSaturation = new DataType("com.google.oxygen_saturation");
        public static readonly DataType TypeBodyTemperature = new DataType("com.google.body.temperature");
        public static readonly DataType TypeHeight = new DataType("com.google.height");
        public static readonly DataType TypeWeight = new DataType("com.google.weight");
        public static readonly DataType TypeHydration = new DataType("com.google.hydration");

        private DataType(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>One reading of a data type: its time and the values of its fields.</summary>
    public sealed class DataPoint : Java.Lang.Object
    {
        internal DataPoint(DateTime start, DateTime end, Dictionary<string, double> values)
        {
            StartTime = start;
            EndTime = end;
            Values = values;
        }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public IReadOnlyDictionary<string, double> Values { get; }
    }
}

namespace Android.Gms.Fitness
{
    public static class Fitness
    {
        public const string AppPackageName = "com.google.android.apps.fitness";

        /// <summary>The Fit app is on the phone when the person has named its readings file.</summary>
        public static bool IsInstalled(Context context)
        {
            var file = Environment.GetEnvironmentVariable("JALVORIA_GOOGLEFIT_FILE");
            return !string.IsNullOrEmpty(file) && File.Exists(file);
        }

        public static HistoryClient GetHistoryClient(Context context, Android.Gms.Auth.Api.SignIn.GoogleSignInAccount account)
        {
            if (account == null)
            {
                throw new InvalidOperationException("The user must be signed in to make this API call.");
            }
            return new HistoryClient();
        }
    }

    public sealed class HistoryClient : Java.Lang.Object
    {
        internal HistoryClient()
        {
        }

        /// <summary>The readings of the type in the file whose start lies in [start, end).</summary>
        public Task<IList<DataPoint>> ReadDataAsync(DataType dataType, DateTime start, DateTime end)
        {
            IList<DataPoint> points = new List<DataPoint>();
            var file = Environment.GetEnvironmentVariable("JALVORIA_GOOGLEFIT_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return Task.FromResult(points);
            }
            using (var document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var reading in document.RootElement.EnumerateArray())
                {
                    if (!reading.TryGetProperty("type", out var type) || type.GetString() != dataType.Name)
                    {
                        continue;
                    }
                    var from = reading.GetProperty("start").GetDateTime().ToUniversalTime();
                    var to = reading.TryGetProperty("end", out var endProperty) ? endProperty.GetDateTime().ToUniversalTime() : from;
                    if (from < start.ToUniversalTime() || from >= end.ToUniversalTime())
                    {
                        continue;
                    }
                    var values = reading.EnumerateObject()
                        .Where(property => property.Value.ValueKind == JsonValueKind.Number)
                        .ToDictionary(property => property.Name, property => property.Value.GetDouble());
                    points.Add(new DataPoint(from, to, values));
                }
            }
            return Task.FromResult(points);
        }
    }
}
