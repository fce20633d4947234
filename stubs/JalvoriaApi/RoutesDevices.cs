// Stands in for the app's back end: the device routes under /api/v1/devices: the
// device catalogue of seed.json (Apple Health, Google Fit; also listed by the tracker catalogue) with
// each user's added and connected devices, the stored DeviceConnected record, and the syncs, whose readings become tracker
// readings (weight, steps, water, heart rate, ...) while each metric's synced date moves on.
using System.Globalization;
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesDevices
    {
        const string AppleHealthId = "DEDF6074-95EF-4C5F-B23E-BA6819439992";
        const string GoogleFitId = "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F";
        const string DevicesCategoryId = "4f17d300-d943-497b-b9e0-b468084a82b4";

        /// <summary>UserHealthData list, the tracker its readings go to, the DeviceConnected synced-date field.</summary>
        static readonly (string List, string TrackerId, string SyncedField)[] Metrics =
        {
            ("weight", "608b30ec-e137-431f-8280-b9afd0ba0444", "weightSyncedDate"),
            ("steps", "42749069-eebb-4c35-a46b-4d650e30b444", "stepSyncedDate"),
            ("water", "c01848c3-2f8f-4701-aab0-b70655939870", "waterSyncedDate"),
            ("bloodGlucose", "11f714af-98f1-400b-b817-279c59cdaf97", "bloodGlucoseSyncedDate"),
            ("bodyTemprature", "3e1d8ed5-dab9-4037-9cd9-eccdd41a0752", "bodyTempratureSyncedDate"),
            ("bloodOxygen", "cc99082e-9d43-433b-a593-faf6dc8afa83", "bloodOxygenSyncedDate"),
            ("heartRate", "d82991de-3fb6-48e1-931c-86178368a660", "heartRateSyncedDate"),
            ("bloodPressure", "084112b7-a731-4e2f-baf8-4d89a504ab61", "bloodPressureSyncedDate"),
            ("sleep", "e80ce108-e0bc-43b1-9cea-a0fc3638088d", "sleepSyncedDate"),
            ("calories", string.Empty, "caloriesSyncedDate"),
            ("height", string.Empty, "heightSyncedDate"),
            ("bmi", string.Empty, "bmiSyncedDate")
        };

        public static void MapDeviceRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/devices").Authed();
            group.MapGet("/all", (HttpContext ctx, ApiStore store) => store.List("devices").Select(d => ForUser(ctx.Auth().User, d)).ToList());
            group.MapGet("/{deviceId}", (HttpContext ctx, ApiStore store, string deviceId) =>
                store.Item("devices", deviceId) is JsonObject device ? Results.Json(ForUser(ctx.Auth().User, device), Api.Json) : Api.Error(101, "The device was not found."));
            group.MapPost("/userdata/add/{deviceId}", (HttpContext ctx, ApiStore store, string deviceId) =>
            {
                if (store.Item("devices", deviceId) == null)
                {
                    return Api.Error(101, "The device was not found.");
                }
                ctx.Auth().User.AddedDevices.Add(deviceId);
                return Results.Json(Api.Success(deviceId), Api.Json);
            });
            group.MapDelete("/userdata/delete/{deviceId}", (HttpContext ctx, string deviceId) =>
            {
                var user = ctx.Auth().User;
                user.AddedDevices.Remove(deviceId);
                if (user.DeviceConnections.TryGetValue(deviceId, out var connection))
                {
                    connection["status"] = 2;
                    connection["disconnectedDate"] = DateTime.UtcNow;
                }
                return Results.Ok();
            });
            group.MapGet("/userdata/device/connected/{deviceId}", (HttpContext ctx, string deviceId) => Connection(ctx.Auth().User, deviceId));
            group.MapPost("/userdata/device/connected", (Delegate)SaveConnection);
            group.MapPost("/userdata/sync/healthkit", (Delegate)((HttpContext ctx) => Sync(ctx, AppleHealthId)));
            group.MapPost("/userdata/sync/googlefit", (Delegate)((HttpContext ctx) => Sync(ctx, GoogleFitId)));
            group.MapGet("/userdata/device/sync-running/{deviceId}", (HttpContext ctx, string deviceId) => Api.Boolean(Connection(ctx.Auth().User, deviceId).Bool("syncRunning")));
        }

        /// <summary>The devices as the tracker catalogue lists them (in its search and its Devices
        /// category): by their device id, with their logo, enabled when the user has added them.</summary>
        public static IEnumerable<JsonObject> InCatalogue(ApiStore store, ApiUser user, string categoryId, string keywords)
        {
            return store.List("devices")
                        .Where(d => (categoryId.Length == 0 || categoryId == DevicesCategoryId) && (keywords.Length == 0 || d.Str("name").Contains(keywords, StringComparison.OrdinalIgnoreCase)))
                        .Select(d => new JsonObject
                        {
                            ["id"] = d.Str("id"), ["name"] = d.Str("name"), ["icon"] = string.Empty, ["deviceLogo"] = d.Str("logoUrl"),
                            ["enabled"] = user.AddedDevices.Contains(d.Str("id")), ["isDevice"] = true
                        });
        }

        static JsonObject ForUser(ApiUser user, JsonObject device)
        {
            var copy = device.Clone();
            var connection = Connection(user, device.Str("id"));
            copy["isAdded"] = user.AddedDevices.Contains(device.Str("id"));
            copy["isConnected"] = connection.Int("status") == 1;
            if (connection.Date("syncLastUpdate") is DateTime synced && synced.Year > 1900)
            {
                copy["lastSynceDate"] = synced;
            }
            return copy;
        }

        /// <summary>The user's DeviceConnected record of a device (a new, unconnected one the first time).</summary>
        static JsonObject Connection(ApiUser user, string deviceId)
        {
            if (user.DeviceConnections.TryGetValue(deviceId, out var connection))
            {
                return connection;
            }
            var min = Api.IsoDate(Api.MinDate);
            connection = new JsonObject
            {
                ["id"] = Api.NewId(), ["status"] = -1, ["deviceProviderId"] = deviceId, ["connectedDate"] = min, ["disconnectedDate"] = min,
                ["isSynced"] = false, ["syncStartDate"] = min, ["syncEndDate"] = min, ["syncLastUpdate"] = min, ["syncTimerMinutes"] = 15,
                ["syncRunning"] = false, ["heartRateTimings"] = new JsonArray()
            };
            foreach (var metric in Metrics)
            {
                connection[metric.SyncedField] = min;
            }
            user.DeviceConnections[deviceId] = connection;
            return connection;
        }

        static async Task<IResult> SaveConnection(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            var posted = await Api.BodyObject(ctx.Request);
            var deviceId = posted.Str("deviceProviderId");
            var connection = Connection(user, deviceId);
            posted.Remove("id");
            connection.Merge(posted);
            if (connection.Int("status") == 1)
            {
                user.AddedDevices.Add(deviceId);
                if (!(connection.Date("connectedDate") is DateTime connected && connected.Year > 1900))
                {
                    connection["connectedDate"] = DateTime.UtcNow;
                }
            }
            return Results.Json(Api.Success(connection.Str("id")), Api.Json);
        }

        static async Task<IResult> Sync(HttpContext ctx, string deviceId)
        {
            var user = ctx.Auth().User;
            var data = await Api.BodyObject(ctx.Request);
            var connection = Connection(user, deviceId);
            var count = 0;
            foreach (var (list, trackerId, syncedField) in Metrics)
            {
                foreach (var item in (data[list] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    var date = item.Date("recordDate") ?? item.Date("startDate");
                    if (!date.HasValue)
                    {
                        continue;
                    }
                    if (trackerId.Length > 0)
                    {
                        RoutesTrackers.AddReading(user, trackerId, date.Value, Value(list, item), item.Str("unit"), deviceId);
                        count++;
                    }
                    if (!(connection.Date(syncedField) is DateTime synced) || synced < date.Value)
                    {
                        connection[syncedField] = Api.IsoDate(date.Value);
                    }
                }
            }
            connection["isSynced"] = true;
            connection["syncRunning"] = false;
            connection["syncEndDate"] = DateTime.UtcNow;
            connection["syncLastUpdate"] = DateTime.UtcNow;
            return Results.Json(Api.Success($"{count} readings stored"), Api.Json);
        }

        static string Value(string list, JsonObject item)
        {
            switch (list)
            {
                case "bloodPressure":
                    return $"{item.Str("systolicReading")}/{item.Str("diastolicReading")}";
                case "heartRate":
                    return Math.Round(double.Parse(item.Str("average").Length == 0 ? "0" : item.Str("average"), CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);
                default:
                    return item.Str("value");
            }
        }
    }
}
