// Stands in for the app's back end: the notification routes under /api/v1/notification.
// Reminder settings (tracker and lab-test reminders) are stored per user and turned into the
// UserNotifications the phone schedules: one per time of day (and per weekday for weekly ones),
// repeating every Interval days until EndDate, none while paused or switched off in the grouped
// list. Each device's scheduled set (by x-deviceid) is kept, so notification-updates answers the
// difference: what to add and what to cancel.
using System.Globalization;
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesNotification
    {
        /// <summary>NotificationTypes by value, for the routes that name a type.</summary>
        static readonly string[] TypeNames =
        {
            "Home", "Appointment", "Medicine", "ToDo", "Procedure", "Immunisation", "NoConditionAdded", "NoConditionSeverityAdded",
            "NoConditionRelatedTrackerUpdated", "NoTreatmentAdded", "NoTreatmentEffectivenessAdded", "NoAllergyAdded", "NoAllergySeverityAdded",
            "NoSymptomAdded", "NoSymptomSeverityAdded", "NoSideEffectAdded", "AppointmentConfirmation", "AppointmentConditionAssociation",
            "ProcedureConfirmation", "ProcedureConditionAssociation", "Tracker", "LabTest", "PushNotificationTracker", "PushNotificationCustomUrl",
            "PushNotificationHealthRecord", "PushNotificationTrackerRecordId", "PushNotificationHealthRecordId"
        };

        /// <summary>DataType names for the grouped list (0-13 as the app's enum).</summary>
        static readonly string[] DataTypeNames =
        {
            "None", "Appointment", "Procedure", "Problem", "Observation", "Condition", "Immunisation", "Allergy", "SideEffect", "Symptom",
            "Treatment", "LabTest", "Tracker", "FamilyHistory"
        };

        static readonly DateTime Forever = new DateTime(2099, 12, 31);

        public static void MapNotificationRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/notification").Authed();
            group.MapGet("/all", (HttpContext ctx, ApiStore store) => store.List("notifications").Where(n => n.Int("notificationType") == TypeOf(ctx.Query("type"))).ToList());
            group.MapPost("/user-reminder-setting", (Delegate)SaveReminderSetting);
            group.MapPut("/user-reminder-setting", (Delegate)UpdateReminderSetting);
            group.MapGet("/user-reminder-setting/{recordId}", GetReminderSetting);
            group.MapPost("/user-notification", SaveUserNotifications);
            group.MapPut("/user-notification", (Delegate)UpdateUserNotifications);
            group.MapGet("/user-notification/{recordId}", (HttpContext ctx, ApiStore store, string recordId) => Active(store, ctx.Auth().User).Where(n => n.Str("recordId") == recordId).ToList());
            group.MapGet("/user-notification/{type}/{status}/{remindMeType}", ByTypeAndStatus);
            group.MapGet("/user-default-notification/all", DefaultNotifications);
            group.MapDelete("/user-notification/all/{recordId}", DeleteByRecord);
            group.MapDelete("/user-notification/{id}", DeleteById);
            group.MapGet("/app-reminder-setting/{appId}", (ApiStore store, string appId) => store.List("appTrackerReminderSettings").Where(s => s.Str("appId").Length == 0 || s.Str("appId") == appId).ToList());
            group.MapGet("/all-user-notifications", (HttpContext ctx, ApiStore store) => Active(store, ctx.Auth().User));
            group.MapGet("/all-device-notification-ids", (HttpContext ctx, ApiStore store) => Device(ctx, store).Select(p => new { id = p.Key, deviceNotificationId = p.Value }).ToList());
            group.MapGet("/notification-updates/{limit:int}", Updates);
            group.MapDelete("/all-device-notifications", (HttpContext ctx, ApiStore store) => { Device(ctx, store).Clear(); return Results.Ok(); });
            group.MapPut("/delete-device-notifications-by-ids", RemoveFromDevice);
            group.MapPost("/save-device-notifications", AddToDevice);
            group.MapGet("/active-grouped-notifications", Grouped);
            group.MapPut("/save-disabled-notifications", (Delegate)SaveDisabled);
            group.MapPut("/log-notification-stats", async (HttpContext ctx, ApiStore store) =>
            {
                var stat = await Api.BodyObject(ctx.Request);
                stat["username"] = ctx.Auth().User.Username;
                stat["recordDate"] = DateTime.UtcNow;
                store.NotificationStats.Add(stat);
                return Api.Success();
            });
        }

        #region Reminder settings

        static async Task<IResult> SaveReminderSetting(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            var setting = await Api.BodyObject(ctx.Request);
            var existing = user.ReminderSettings.FirstOrDefault(s => s.Str("recordId") == setting.Str("recordId") && s.Int("dataType") == setting.Int("dataType"));
            if (existing != null)
            {
                existing.Merge(setting);
                existing["id"] = existing.Str("id").Length == 0 ? Api.NewId() : existing.Str("id");
                return Results.Json(existing, Api.Json);
            }
            setting["id"] = Api.NewId();
            user.ReminderSettings.Add(setting);
            return Results.Json(setting, Api.Json);
        }

        static async Task<IResult> UpdateReminderSetting(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            var setting = await Api.BodyObject(ctx.Request);
            var existing = user.ReminderSettings.FirstOrDefault(s => s.Str("id") == setting.Str("id"));
            if (existing == null)
            {
                return Api.Error(101, "The reminder setting was not found.");
            }
            existing.Merge(setting);
            return Results.Json(Api.Success(existing.Str("id")), Api.Json);
        }

        /// <summary>The setting of a record, or an empty one (recordId "", StartDate 1900) the reminder page reads as "none yet".</summary>
        static JsonObject GetReminderSetting(HttpContext ctx, string recordId)
        {
            var setting = ctx.Auth().User.ReminderSettings.FirstOrDefault(s => s.Str("recordId") == recordId);
            if (setting != null)
            {
                return setting;
            }
            return new JsonObject
            {
                ["id"] = string.Empty, ["dataType"] = 0, ["recordId"] = string.Empty, ["times"] = string.Empty, ["isReminder"] = true, ["pause"] = false,
                ["startDate"] = Api.IsoDate(Api.MinDate), ["endDate"] = Api.IsoDate(Api.MinDate), ["interval"] = 1, ["weekDay"] = string.Empty, ["schedule"] = 1
            };
        }

        static bool Disabled(ApiUser user, JsonObject setting)
        {
            return user.DisabledNotifications.Any(d => d.Str("recordId") == setting.Str("recordId") && d.Int("type") == setting.Int("dataType"));
        }

        static string Title(ApiStore store, ApiUser user, JsonObject setting)
        {
            var recordId = setting.Str("recordId");
            var item = store.Item("trackers", recordId) ?? store.Item("labTests", recordId);
            if (item != null)
            {
                return item.Str("name");
            }
            var record = user.Records.SelectMany(p => p.Value.Select(r => (p.Key, r))).FirstOrDefault(p => p.r.Str("id") == recordId);
            return record.r == null ? "Reminder" : RecordTypes.Name(store, record.Key, record.r);
        }

        /// <summary>The notifications a setting asks for (none while paused).</summary>
        static IEnumerable<JsonObject> Generate(ApiStore store, ApiUser user, JsonObject setting)
        {
            if (setting.Bool("pause"))
            {
                yield break;
            }
            var times = setting.Str("times").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                               .Select(t => TimeSpan.TryParse(t, CultureInfo.InvariantCulture, out var time) ? time : (TimeSpan?)null)
                               .Where(t => t.HasValue).Select(t => t.Value).ToList();
            if (times.Count == 0)
            {
                times.Add(new TimeSpan(9, 0, 0));
            }
            var start = setting.Date("startDate") is DateTime s && s.Year > 1900 ? s.Date : DateTime.Today;
            var until = setting.Date("endDate") is DateTime e && e.Year > 1900 ? e.Date.AddDays(1).AddSeconds(-1) : Forever;
            var repeat = setting.Str("isReminder").Length == 0 || setting.Bool("isReminder");
            var firstDays = new List<DateTime>();
            var interval = 1;
            if (!repeat)
            {
                firstDays.Add(DateTime.Today);
                until = DateTime.Today.AddDays(1).AddSeconds(-1);
            }
            else if (setting.Int("schedule") == 2)
            {
                interval = 7;
                foreach (var day in setting.Str("weekDay").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct())
                {
                    if (int.TryParse(day, out var weekday) && weekday >= 0 && weekday <= 6)
                    {
                        firstDays.Add(start.AddDays(((weekday - (int)start.DayOfWeek) + 7) % 7));
                    }
                }
            }
            else
            {
                interval = setting.Int("schedule") == 3 ? Math.Max(1, setting.Int("interval")) : 1;
                firstDays.Add(start);
            }
            var dataType = setting.Int("dataType");
            var notificationType = dataType switch { 12 => 20, 11 => 21, 1 => 1, 10 => 2, 2 => 4, 6 => 5, _ => 3 };
            var title = Title(store, user, setting);
            foreach (var day in firstDays)
            {
                foreach (var time in times)
                {
                    var when = day.Add(time);
                    var id = $"{setting.Str("id")}:{when:yyyyMMddHHmm}:{interval}:{until:yyyyMMdd}:{(repeat ? 1 : 0)}";
                    yield return new JsonObject
                    {
                        ["id"] = id,
                        ["notificationId"] = store.NotificationNumber(id),
                        ["notificationType"] = notificationType,
                        ["title"] = title,
                        ["description"] = $"Time to update {title}.",
                        ["appTrackerReminderSettingId"] = string.Empty,
                        ["interval"] = interval,
                        ["intervalUnit"] = 1,
                        ["repeat"] = repeat,
                        ["notificationDateTime"] = Api.IsoDate(when),
                        ["repeatUntilDate"] = Api.IsoDate(until),
                        ["recordId"] = setting.Str("recordId")
                    };
                }
            }
        }

        /// <summary>The user's notifications now: generated from the active reminder settings, plus the posted ones, less the deleted.</summary>
        public static List<JsonObject> Active(ApiStore store, ApiUser user)
        {
            var all = user.ReminderSettings.Where(s => !Disabled(user, s)).SelectMany(s => Generate(store, user, s)).ToList();
            all.AddRange(user.Notifications.Select(n => n.Clone()));
            return all.Where(n => !user.DeletedNotifications.Contains(n.Str("id"))).ToList();
        }

        #endregion

        #region User notifications

        static int TypeOf(string name)
        {
            return int.TryParse(name, out var value) ? value : Array.FindIndex(TypeNames, t => t.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        static async Task<IResult> SaveUserNotifications(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var list = await Api.BodyList(ctx.Request);
            foreach (var notification in list)
            {
                if (notification.Str("id").Length == 0)
                {
                    notification["id"] = Api.NewId();
                }
                notification["notificationId"] = store.NotificationNumber(notification.Str("id"));
                user.Notifications.RemoveAll(n => n.Str("id") == notification.Str("id"));
                user.Notifications.Add(notification);
            }
            return Results.Json(list, Api.Json);
        }

        static async Task<IResult> UpdateUserNotifications(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            foreach (var notification in await Api.BodyList(ctx.Request))
            {
                user.Notifications.FirstOrDefault(n => n.Str("id") == notification.Str("id"))?.Merge(notification);
            }
            return Results.Json(Api.Success(), Api.Json);
        }

        static List<JsonObject> ByTypeAndStatus(HttpContext ctx, ApiStore store, string type, string status)
        {
            var user = ctx.Auth().User;
            var notifications = status switch
            {
                "Paused" or "4" => user.ReminderSettings.Where(s => s.Bool("pause")).Select(s => { var copy = s.Clone(); copy["pause"] = false; return copy; })
                                                        .SelectMany(s => Generate(store, user, s)).ToList(),
                "Deleted" or "3" => new List<JsonObject>(),
                _ => Active(store, user)
            };
            return notifications.Where(n => n.Int("notificationType") == TypeOf(type)).ToList();
        }

        /// <summary>The app's default notifications (seed "notifications") as this user's.</summary>
        static List<JsonObject> DefaultNotifications(HttpContext ctx, ApiStore store)
        {
            return store.List("notifications").Select(template =>
            {
                var id = $"default-{ctx.Auth().User.Id}-{template.Str("notificationId")}";
                var notification = template.Clone();
                notification["id"] = id;
                notification["notificationId"] = store.NotificationNumber(id);
                notification["repeatUntilDate"] = Api.IsoDate(Forever);
                return notification;
            }).ToList();
        }

        static IResult DeleteByRecord(HttpContext ctx, string recordId)
        {
            var user = ctx.Auth().User;
            user.Notifications.RemoveAll(n => n.Str("recordId") == recordId);
            user.ReminderSettings.RemoveAll(s => s.Str("recordId") == recordId);
            return Results.Ok();
        }

        static IResult DeleteById(HttpContext ctx, string id)
        {
            var user = ctx.Auth().User;
            if (user.Notifications.RemoveAll(n => n.Str("id") == id) == 0)
            {
                user.DeletedNotifications.Add(id);
            }
            return Results.Ok();
        }

        #endregion

        #region Device sets

        static Dictionary<string, int> Device(HttpContext ctx, ApiStore store)
        {
            return store.DeviceSet(ctx.Auth().User, ctx.Request.Headers["x-deviceid"].ToString());
        }

        static object Updates(HttpContext ctx, ApiStore store, int limit)
        {
            var device = Device(ctx, store);
            var active = Active(store, ctx.Auth().User);
            var ids = active.Select(n => n.Str("id")).ToHashSet();
            return new
            {
                @new = active.Where(n => !device.ContainsKey(n.Str("id"))).Take(Math.Max(limit, 0)).ToList(),
                deleted = device.Where(p => !ids.Contains(p.Key)).Select(p => new { id = p.Key, deviceNotificationId = p.Value }).ToList()
            };
        }

        static async Task<IResult> AddToDevice(HttpContext ctx, ApiStore store)
        {
            var device = Device(ctx, store);
            var list = await Api.BodyList(ctx.Request);
            foreach (var entry in list)
            {
                device[entry.Str("id")] = entry.Int("deviceNotificationId");
            }
            return Results.Json(Api.SuccessMessage($"{list.Count} saved"), Api.Json);
        }

        static async Task<IResult> RemoveFromDevice(HttpContext ctx, ApiStore store)
        {
            var device = Device(ctx, store);
            var list = await Api.BodyList(ctx.Request);
            foreach (var entry in list)
            {
                device.Remove(entry.Str("id"));
            }
            return Results.Json(Api.SuccessMessage($"{list.Count} removed"), Api.Json);
        }

        #endregion

        #region Grouped list

        static List<JsonObject> Grouped(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var groups = user.ReminderSettings.GroupBy(s => s.Int("dataType")).OrderBy(g => g.Key).Select(g => new JsonObject
            {
                ["name"] = g.Key >= 0 && g.Key < DataTypeNames.Length ? DataTypeNames[g.Key] : g.Key.ToString(),
                ["items"] = new JsonArray(g.Select(s => (JsonNode)new JsonObject
                {
                    ["recordId"] = s.Str("recordId"),
                    ["type"] = g.Key,
                    ["title"] = Title(store, user, s),
                    ["description"] = Schedule(s),
                    ["times"] = string.Join(", ", s.Str("times").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                                                   .Select(t => t.Length >= 5 ? t.Substring(0, 5) : t)),
                    ["active"] = !s.Bool("pause") && !Disabled(user, s)
                }).ToArray()),
                ["isLast"] = false
            }).ToList();
            if (groups.Count > 0)
            {
                groups[^1]["isLast"] = true;
            }
            return groups;
        }

        static string Schedule(JsonObject setting)
        {
            switch (setting.Int("schedule"))
            {
                case 2:
                    var days = setting.Str("weekDay").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                                      .Where(d => int.TryParse(d, out var n) && n >= 0 && n <= 6)
                                      .Select(d => CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedDayNames[int.Parse(d)]);
                    return string.Join(", ", days);
                case 3:
                    return $"Every {Math.Max(1, setting.Int("interval"))} days";
                default:
                    return "Every day";
            }
        }

        static async Task<IResult> SaveDisabled(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            user.DisabledNotifications = await Api.BodyList(ctx.Request);
            return Results.Json(Api.Success(), Api.Json);
        }

        #endregion
    }
}
