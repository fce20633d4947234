// Stands in for the app's back end: the tracker routes under /api/v1/trackers: the
// tracker catalogue of seed.json by category with each user's active trackers overlaid, category
// counts (of every category when no parent is named, with the app's My trackers and Devices
// entries), the tiles built from the user's stored readings (how-am-I-doing entries, device syncs,
// website entries), tracker info and entries, and tracker images. Readings are kept with the user's records under "trackerentries".
using System.Globalization;
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesTrackers
    {
        public const string Readings = "trackerentries";
        const string MyTrackersCategoryId = "d46f8eb4-f6c9-4853-b4c9-483dfcf9d4ae";
        const string DevicesCategoryId = "4f17d300-d943-497b-b9e0-b468084a82b4";
        const string QolTrackerId = "93a05fcb-2186-4d68-9e3b-624ce9717917";

        public static void MapTrackerRoutes(this WebApplication app)
        {
            var open = app.MapGroup("/api/v1/trackers");
            open.MapGet("/files/{id}", (ApiStore store, string id) => store.Files.TryGetValue(id, out var bytes) ? Results.Bytes(bytes, "image/jpeg") : Results.NotFound());

            var group = open.Authed();
            group.MapGet("/categories/useractivetrackercategories", ActiveCategories);
            group.MapGet("/categories/all", (HttpContext ctx, ApiStore store) => store.List("trackerCategories").Where(c => c.Str("parentCategoryId") == ctx.Query("parentCategoryId")).ToList());
            group.MapGet("/categories/counts", CategoryCounts);
            group.MapGet("/userdata/tiles", Tiles);
            group.MapGet("/search/paged/{page:int}/{size:int}", (HttpContext ctx, ApiStore store, int page, int size) => Api.Paged(ctx, Search(ctx, store), page, size));
            group.MapGet("/search", (HttpContext ctx, ApiStore store) => Search(ctx, store));
            group.MapPost("/userdata/status", (HttpContext ctx, ApiStore store) =>
            {
                var trackerId = ctx.Query("trackerId");
                if (store.Item("trackers", trackerId) == null)
                {
                    return Api.Error(101, "The tracker was not found.");
                }
                SetActive(ctx.Auth().User, trackerId, ctx.Query("isActive").Equals("true", StringComparison.OrdinalIgnoreCase));
                return Results.Json(Api.Success(trackerId), Api.Json);
            });
            group.MapGet("/tracker-info", TrackerInfo);
            group.MapGet("/tracker-entry", (HttpContext ctx) =>
            {
                var entryId = ctx.Query("entryId");
                var user = ctx.Auth().User;
                return new { canEdit = entryId.Length == 0 || user.List(Readings).Any(r => r.Str("id") == entryId && r.Str("source") == "user") || user.List("journal").Any(r => r.Str("id") == entryId) };
            });
            group.MapGet("/trackerimage", (HttpContext ctx) => new { imageUrl = ctx.Auth().User.List(Readings).Where(r => r.Str("imageUrl").Length > 0).Select(r => r.Str("imageUrl")).LastOrDefault() ?? string.Empty });
            group.MapGet("/tracker/trackerAvailability", (HttpContext ctx, ApiStore store) =>
            {
                var tracker = ByInternalTitle(store, ctx.Query("internalTitle"));
                return new { trackerId = tracker?.Str("id") ?? string.Empty, availability = tracker != null && ctx.Auth().User.ActiveTrackers.Contains(tracker.Str("id")) };
            });
            group.MapGet("/tracker/trackeridbyinternaltitle", (HttpContext ctx, ApiStore store) => new { id = ByInternalTitle(store, ctx.Query("internalTitle"))?.Str("id") ?? string.Empty });
            group.MapPost("/userdata/upload-tracker-image", UploadImage);
            group.MapDelete("/delete-tracker-image", (HttpContext ctx, ApiStore store) => { store.Files.Remove(ctx.Query("imageUrl").Split('/').Last()); return Results.Ok(); });
            group.MapPost("/userdata/overall-health", (Delegate)OverallHealth);
            group.MapGet("/userdata/add-covid-19-trackers", (HttpContext ctx, ApiStore store) =>
            {
                foreach (var tracker in store.List("trackers").Where(t => t.Bool("isCovid19")))
                {
                    SetActive(ctx.Auth().User, tracker.Str("id"), true);
                }
                return Api.Success("COVID-19 trackers added.");
            });
            group.MapDelete("/delete-tracker-draft", (HttpContext ctx) =>
            {
                ctx.Auth().User.List(Readings).RemoveAll(r => r.Str("trackerId") == ctx.Query("trackerId") && r.Bool("draft"));
                return Results.Ok();
            });
        }

        #region Readings

        /// <summary>
        /// Stores a reading of a tracker (value as text: "72.5", "120/80", "Good") for the user;
        /// source is "user" or the device provider id. A reading with the same id, or the same
        /// source and date from a device, is replaced.
        /// </summary>
        public static JsonObject AddReading(ApiUser user, string trackerId, DateTime date, string value, string unit, string source, string id = null)
        {
            var list = user.List(Readings);
            list.RemoveAll(r => (id != null && r.Str("id") == id) ||
                                (source != "user" && r.Str("source") == source && r.Str("trackerId") == trackerId && r.Date("recordDate") == date));
            var reading = new JsonObject
            {
                ["id"] = id ?? Api.NewId(),
                ["trackerId"] = trackerId,
                ["recordDate"] = Api.IsoDate(date),
                ["value"] = value,
                ["unit"] = unit,
                ["source"] = source,
                ["creationDate"] = DateTime.UtcNow
            };
            list.Add(reading);
            return reading;
        }

        static IEnumerable<JsonObject> ReadingsOf(ApiUser user, string trackerId)
        {
            return user.List(Readings).Where(r => r.Str("trackerId") == trackerId && !r.Bool("draft")).OrderBy(r => r.Date("recordDate") ?? DateTime.MinValue);
        }

        /// <summary>Timeline entries of the readings: user entries when showTrackers, device readings when showDevices.</summary>
        public static IEnumerable<(DateTime Date, JsonObject Entry)> TimelineEntries(ApiStore store, ApiUser user, JsonObject filter)
        {
            var trackerIds = (filter["trackerFilteredIds"] as JsonArray ?? new JsonArray()).Select(n => n?.ToString()).Where(s => !string.IsNullOrEmpty(s)).ToHashSet();
            foreach (var reading in user.List(Readings).Where(r => !r.Bool("draft")))
            {
                var device = reading.Str("source") != "user";
                var date = reading.Date("recordDate") ?? DateTime.MinValue;
                if (!filter.Bool(device ? "showDevices" : "showTrackers") || (trackerIds.Count > 0 && !trackerIds.Contains(reading.Str("trackerId"))) ||
                    (filter.Date("fromDate") is DateTime from && date < from) || (filter.Date("toDate") is DateTime to && date > to) ||
                    (filter.Int("year") > 0 && date.Year != filter.Int("year")))
                {
                    continue;
                }
                var tracker = store.Item("trackers", reading.Str("trackerId"));
                yield return (date, new JsonObject
                {
                    ["id"] = reading.Str("id"),
                    ["recordType"] = device ? 19 : 12,
                    ["recordDate"] = reading.Str("recordDate"),
                    ["icon"] = tracker?.Str("icon") ?? string.Empty,
                    ["title"] = tracker?.Str("name") ?? string.Empty,
                    ["subTitle"] = device ? store.Item("devices", reading.Str("source"))?.Str("name") ?? string.Empty : string.Empty,
                    ["reading"] = reading.Str("value"),
                    ["readingUnit"] = reading.Str("unit"),
                    ["privateNotes"] = filter.Bool("showPrivateNotes") ? reading.Str("notes") : string.Empty,
                    ["chart"] = new JsonArray()
                });
            }
        }

        static async Task<IResult> OverallHealth(HttpContext ctx)
        {
            var body = await Api.BodyObject(ctx.Request);
            var date = body.Date("recordDate") is DateTime d && d.Year > 1900 ? d : DateTime.Now;
            var reading = AddReading(ctx.Auth().User, QolTrackerId, date, body.Int("value").ToString(CultureInfo.InvariantCulture), string.Empty, "user");
            return Results.Json(Api.Success(reading.Str("id")), Api.Json);
        }

        static async Task<IResult> UploadImage(HttpContext ctx, ApiStore store)
        {
            var body = await Api.BodyObject(ctx.Request);
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(body.Str("imageFile"));
            }
            catch (FormatException)
            {
                bytes = Array.Empty<byte>();
            }
            if (bytes.Length == 0)
            {
                return Api.Error(400, "No image was sent.");
            }
            var id = Guid.NewGuid().ToString("N");
            store.Files[id] = bytes;
            return Results.Json(Api.Success($"{ctx.BaseAddress()}/api/v1/trackers/files/{id}"), Api.Json);
        }

        #endregion

        #region Catalogue

        static void SetActive(ApiUser user, string trackerId, bool active)
        {
            if (active)
            {
                user.ActiveTrackers.Add(trackerId);
            }
            else
            {
                user.ActiveTrackers.Remove(trackerId);
            }
        }

        static JsonObject ByInternalTitle(ApiStore store, string title)
        {
            return store.List("trackers").FirstOrDefault(t => t.Str("internalTitle").Equals(title, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The category and every category under it.</summary>
        static HashSet<string> Subtree(ApiStore store, string categoryId)
        {
            var ids = new HashSet<string> { categoryId };
            var added = true;
            while (added)
            {
                var children = store.List("trackerCategories").Where(c => ids.Contains(c.Str("parentCategoryId")) && !ids.Contains(c.Str("id"))).Select(c => c.Str("id")).ToList();
                ids.UnionWith(children);
                added = children.Count > 0;
            }
            return ids;
        }

        static List<JsonObject> InCategory(ApiStore store, ApiUser user, string categoryId)
        {
            var trackers = store.List("trackers");
            if (categoryId == MyTrackersCategoryId)
            {
                return trackers.Where(t => user.ActiveTrackers.Contains(t.Str("id"))).ToList();
            }
            if (categoryId == DevicesCategoryId)
            {
                return trackers.Where(t => t.Bool("isDevice")).ToList();
            }
            var ids = Subtree(store, categoryId);
            return trackers.Where(t => ids.Contains(t.Str("categoryId"))).ToList();
        }

        /// <summary>The catalogue's rows: trackers (a tracker a device feeds is still added as a tracker), then the devices.</summary>
        static List<JsonObject> Search(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var keywords = ctx.Query("keywords");
            var category = ctx.Query("trackerCategoryId");
            var trackers = category.Length == 0 ? store.List("trackers") : InCategory(store, user, category);
            return trackers.Where(t => keywords.Length == 0 || t.Str("name").Contains(keywords, StringComparison.OrdinalIgnoreCase))
                           .Select(t => new JsonObject
                           {
                               ["id"] = t.Str("id"), ["name"] = t.Str("name"), ["icon"] = t.Str("icon"), ["deviceLogo"] = t.Str("deviceLogo"),
                               ["enabled"] = user.ActiveTrackers.Contains(t.Str("id")), ["isDevice"] = false
                           }).Concat(RoutesDevices.InCatalogue(store, user, category, keywords)).ToList();
        }

        static List<JsonObject> ActiveCategories(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var active = store.List("trackers").Where(t => user.ActiveTrackers.Contains(t.Str("id"))).ToList();
            var categories = store.List("trackerCategories").Where(c => active.Any(t => t.Str("categoryId") == c.Str("id"))).ToList();
            if (active.Any(t => t.Bool("isDevice")))
            {
                categories.Add(new JsonObject { ["id"] = DevicesCategoryId, ["name"] = "Devices", ["description"] = string.Empty, ["icon"] = string.Empty });
            }
            return categories;
        }

        static List<object> CategoryCounts(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var categories = store.List("trackerCategories");
            object Count(string id)
            {
                var trackers = InCategory(store, user, id);
                return new
                {
                    trackerCategoryId = id,
                    categoryTrackersCount = trackers.Count,
                    userActiveTrackersCount = trackers.Count(t => user.ActiveTrackers.Contains(t.Str("id"))),
                    subCategoriesCount = categories.Count(c => c.Str("parentCategoryId") == id)
                };
            }
            var parent = ctx.Query("parentCategoryId");
            var counts = categories.Where(c => parent.Length == 0 || c.Str("parentCategoryId") == parent).Select(c => Count(c.Str("id"))).ToList();
            counts.Add(Count(MyTrackersCategoryId));
            counts.Add(Count(DevicesCategoryId));
            return counts;
        }

        static IResult TrackerInfo(HttpContext ctx, ApiStore store)
        {
            var tracker = store.Item("trackers", ctx.Query("trackerId"));
            if (tracker == null)
            {
                return Api.Error(101, "The tracker was not found.");
            }
            var draft = ctx.Auth().User.List(Readings).LastOrDefault(r => r.Str("trackerId") == tracker.Str("id") && r.Bool("draft"));
            return Results.Json(new
            {
                id = tracker.Str("id"),
                name = tracker.Str("name"),
                icon = tracker.Str("icon"),
                infoUrl = tracker.Str("infoUrl"),
                stepsCount = Math.Max(1, tracker.Int("stepsCount")),
                currentStep = draft?.Int("step") ?? 0,
                hasCharts = tracker.Bool("hasCharts"),
                hasGoal = tracker.Bool("hasGoal"),
                hasDraft = draft != null,
                allowSaveAsDraft = tracker.Bool("allowSaveAsDraft"),
                canEdit = true,
                isEntryLimitReached = false
            }, Api.Json);
        }

        /// <summary>One tile per active tracker, from its latest readings.</summary>
        static List<JsonObject> Tiles(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var tiles = new List<JsonObject>();
            foreach (var tracker in store.List("trackers").Where(t => user.ActiveTrackers.Contains(t.Str("id"))))
            {
                var readings = ReadingsOf(user, tracker.Str("id")).ToList();
                var latest = readings.LastOrDefault();
                var draft = user.List(Readings).LastOrDefault(r => r.Str("trackerId") == tracker.Str("id") && r.Bool("draft"));
                var trend = readings.Select(r => float.TryParse(r.Str("value"), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : (float?)null)
                                    .Where(v => v.HasValue).Select(v => (JsonNode)v.Value).TakeLast(7).ToArray();
                var isDevice = tracker.Bool("isDevice") || (latest != null && latest.Str("source") != "user");
                var tile = new JsonObject
                {
                    ["id"] = tracker.Str("id"),
                    ["name"] = tracker.Str("name"),
                    ["reading"] = latest?.Str("value") ?? string.Empty,
                    ["reading1"] = latest?.Str("value") ?? string.Empty,
                    ["readingUnit1"] = latest?.Str("unit") ?? tracker.Str("unit"),
                    ["result"] = latest?.Str("value") ?? string.Empty,
                    ["icon"] = tracker.Str("icon"),
                    ["deviceLogo"] = tracker.Str("deviceLogo"),
                    ["rag"] = 0,
                    ["period"] = latest == null ? string.Empty : "Latest",
                    ["trend"] = new JsonArray(trend),
                    ["tileType"] = draft != null ? 5 : isDevice ? 4 : 1,
                    ["relatedCategories"] = tracker.Str("categoryId"),
                    ["insightsId"] = string.Empty,
                    ["themeColour"] = string.Empty,
                    ["isDevice"] = isDevice,
                    ["showTick"] = latest?.Date("recordDate")?.Date == DateTime.Today,
                    ["customTracker"] = false,
                    ["draftProgress"] = draft == null ? 0 : Math.Min(1.0, (double)draft.Int("step") / Math.Max(1, tracker.Int("stepsCount")))
                };
                if (latest != null)
                {
                    tile["startDate"] = latest.Str("recordDate");
                    tile["lastUpdatedByUser"] = latest.Str("recordDate");
                }
                tiles.Add(tile);
            }
            return tiles;
        }

        #endregion
    }
}
