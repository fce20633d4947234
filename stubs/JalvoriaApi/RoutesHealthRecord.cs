// Stands in for the app's back end: the health-record routes under /api/v1/healthrecord:
// counts and the timeline over the stored records, the section lists (appointments, major
// events, allergies, conditions, medicines, immunisations, family history, lab results) with their
// date and id filters, the personal details of a record view, and the record views themselves
// (create, clone, update, stop sharing, delete, and the views others share with the caller).
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesHealthRecord
    {
        /// <summary>The id the website gives the default view (every record, no saved view) in its links.</summary>
        internal const string DefaultViewId = "00000000-0000-0000-0000-000000000000";

        /// <summary>TimelineFilter Show* flag for each record type.</summary>
        static readonly Dictionary<string, string> TimelineFlags = new Dictionary<string, string>
        {
            ["allergies"] = "showAllergies", ["appointments"] = "showAppointments", ["conditions"] = "showConditions",
            ["immunisations"] = "showImmunisations", ["journal"] = "showJournals", ["labtests"] = "showLabTests",
            ["observations"] = "showObservations", ["procedures"] = "showProcedures", ["sideeffects"] = "showSideEffects",
            ["symptoms"] = "showSymptoms", ["medicines"] = "showMedicines"
        };

        /// <summary>HealthRecordViewOptionType of each personal detail the view detail shows.</summary>
        static readonly (int Option, string[] Flags)[] DetailOptions =
        {
            (27, new[] { "showName" }), (26, new[] { "showMedicalNumber" }), (28, new[] { "showDateOfBirth", "showAge", "showGender" }),
            (29, new[] { "showCountryOfBirth" }), (30, new[] { "showEthnicOrigin" }), (31, new[] { "showEmail" }), (32, new[] { "showContactNo" }),
            (33, new[] { "showWeight" }), (34, new[] { "showHeight" }), (35, new[] { "showBloodGroup" }), (36, new[] { "showDonorStatus" })
        };

        public static void MapHealthRecordRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/healthrecord").Authed();
            group.MapGet("/counts", (HttpContext ctx) => RecordTypes.All.ToDictionary(t => t.CountKey, t => ctx.Auth().User.List(t.Key).Count));
            group.MapGet("/has-timeline", (HttpContext ctx) => Api.Boolean(ctx.Auth().User.Records.Values.Any(l => l.Count > 0)));
            group.MapPost("/timeline", Timeline);
            group.MapGet("/viewdetail/userdata", ViewDetail);

            group.MapGet("/appointments", (HttpContext ctx) => RoutesRecords.Filtered(ctx, "appointments", r => true));
            group.MapGet("/allergies", (HttpContext ctx) => RoutesRecords.Filtered(ctx, "allergies", r => true));
            group.MapGet("/medicines", (HttpContext ctx) => RoutesRecords.Filtered(ctx, "medicines", r => true));
            group.MapGet("/immunisations", (HttpContext ctx) => RoutesRecords.Filtered(ctx, "immunisations", r => true));
            group.MapGet("/familyhistory", (HttpContext ctx) => RoutesRecords.Filtered(ctx, "familyhistory", r => true));
            group.MapGet("/conditions", (HttpContext ctx) =>
            {
                var ids = IdList(ctx.Query("selectedConditionIds"));
                return RoutesRecords.Filtered(ctx, "conditions", r => ids.Count == 0 || ids.Contains(r.Str("id")));
            });
            group.MapGet("/LabResults", (HttpContext ctx, ApiStore store) =>
            {
                var ids = IdList(ctx.Query("selectedCategoryIds"));
                return RoutesRecords.Filtered(ctx, "labtests", r => ids.Count == 0 || ids.Contains(store.Item("labTests", r.Str("labTestId"))?.Str("categoryId") ?? string.Empty));
            });
            group.MapGet("/majorevents", MajorEvents);

            group.MapGet("/views/all", (HttpContext ctx) => ctx.Auth().User.Views.Where(v => v.Str("viewName").Contains(ctx.Query("keyword"), StringComparison.OrdinalIgnoreCase)).ToList());
            group.MapGet("/views/{viewId}", (HttpContext ctx, ApiStore store, string viewId) => FindView(store, ctx.Auth().User, viewId).View is JsonObject v ? Results.Json(v, Api.Json) : Api.Error(101, "The view was not found."));
            group.MapPost("/views", CreateView);
            group.MapPut("/views", UpdateView);
            group.MapPut("/views/stopsharing", (Delegate)StopSharing);
            group.MapDelete("/views/{viewId}", (HttpContext ctx, string viewId) => { ctx.Auth().User.Views.RemoveAll(v => v.Str("id") == viewId); return Results.Ok(); });
            group.MapGet("/viewssharedwithme/all", (HttpContext ctx, ApiStore store) => store.Users.Where(u => u != ctx.Auth().User).SelectMany(u => u.Views).Where(v => SharedWith(v, ctx.Auth().User)).ToList());
            group.MapGet("/views-simple/all", (HttpContext ctx) => ctx.Auth().User.Views.Select(Simple).ToList());
            group.MapGet("/views-simple/{viewId}", (HttpContext ctx, ApiStore store, string viewId) => viewId == DefaultViewId ? Results.Json(Simple(new JsonObject { ["id"] = viewId, ["viewName"] = "Default View" }), Api.Json)
                : FindView(store, ctx.Auth().User, viewId).View is JsonObject v ? Results.Json(Simple(v), Api.Json) : Api.Error(101, "The view was not found."));
        }

        static HashSet<string> IdList(string text)
        {
            return text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToHashSet(StringComparer.OrdinalIgnoreCase);
        }

        #region Timeline and major events

        static async Task<IResult> Timeline(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var filter = await Api.BodyObject(ctx.Request);
            var from = filter.Date("fromDate");
            var to = filter.Date("toDate");
            var year = filter.Int("year");
            var conditions = (filter["conditionFilteredIds"] as JsonArray ?? new JsonArray()).Select(n => n?.ToString()).Where(s => !string.IsNullOrEmpty(s)).ToHashSet();
            var entries = new List<(DateTime Date, JsonObject Entry)>();
            foreach (var type in RecordTypes.All.Where(t => TimelineFlags.TryGetValue(t.Key, out var flag) && filter.Bool(flag)))
            {
                foreach (var record in user.List(type.Key))
                {
                    var date = RecordTypes.DateOf(type, record) ?? DateTime.MinValue;
                    if (!RecordTypes.InRange(type, record, from, to) || (year > 0 && date.Year != year) ||
                        (conditions.Count > 0 && !conditions.Contains(record.Str("id")) && !conditions.Contains(record.Str("userConditionId"))))
                    {
                        continue;
                    }
                    var entry = RecordTypes.TimelineEntry(store, type, record);
                    if (!filter.Bool("showPrivateNotes"))
                    {
                        entry["privateNotes"] = string.Empty;
                    }
                    entries.Add((date, entry));
                }
            }
            entries.AddRange(RoutesTrackers.TimelineEntries(store, user, filter));
            int.TryParse(ctx.Query("pageNo"), out var pageNo);
            int.TryParse(ctx.Query("pageSize"), out var pageSize);
            pageSize = pageSize <= 0 ? int.MaxValue : pageSize;
            var skip = pageNo <= 1 ? 0 : (int)Math.Min((long)(pageNo - 1) * pageSize, int.MaxValue);
            return Results.Json(entries.OrderByDescending(e => e.Date).Skip(skip).Take(pageSize).Select(e => e.Entry).ToList(), Api.Json);
        }

        /// <summary>Major events: observations and procedures marked as such, and emergency visits and hospital stays.</summary>
        static List<JsonObject> MajorEvents(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var from = Api.ParseDate(ctx.Query("fromDate"));
            var to = Api.ParseDate(ctx.Query("toDate"));
            var events = new List<JsonObject>();
            void Add(string key, JsonObject record, int eventType)
            {
                var type = RecordTypes.Get(key);
                if (!RecordTypes.InRange(type, record, from, to))
                {
                    return;
                }
                var condition = user.List("conditions").FirstOrDefault(c => c.Str("id") == record.Str("userConditionId"));
                events.Add(new JsonObject
                {
                    ["id"] = record.Str("id"),
                    ["userId"] = user.Id,
                    ["eventDate"] = RecordTypes.DateOf(type, record) ?? Api.MinDate,
                    ["title"] = RecordTypes.Name(store, key, record),
                    ["description"] = record.Str("notes"),
                    ["relatedToId"] = condition?.Str("id") ?? string.Empty,
                    ["relatedToName"] = condition == null ? string.Empty : RecordTypes.Name(store, "conditions", condition),
                    ["relatedToType"] = condition == null ? 0 : 5,
                    ["eventType"] = eventType
                });
            }
            user.List("observations").Where(r => r.Bool("isMajorEvent")).ToList().ForEach(r => Add("observations", r, 4));
            user.List("procedures").Where(r => r.Bool("isMajorEvent")).ToList().ForEach(r => Add("procedures", r, 2));
            user.List("appointments").Where(r => r.Int("visitType") == 1 || r.Int("visitType") == 3).ToList().ForEach(r => Add("appointments", r, 1));
            return events.OrderByDescending(e => e.Date("eventDate")).ToList();
        }

        #endregion

        #region Views

        /// <summary>The caller's own view, or one another user shares with the caller (Owner: that user).</summary>
        internal static (JsonObject View, ApiUser Owner) FindView(ApiStore store, ApiUser user, string viewId)
        {
            var own = user.Views.FirstOrDefault(v => v.Str("id") == viewId);
            if (own != null)
            {
                return (own, user);
            }
            foreach (var other in store.Users.Where(u => u != user))
            {
                var shared = other.Views.FirstOrDefault(v => v.Str("id") == viewId && SharedWith(v, user));
                if (shared != null)
                {
                    return (shared, other);
                }
            }
            return (null, null);
        }

        internal static bool SharedWith(JsonObject view, ApiUser user)
        {
            if (!view.Bool("activeSharing") || (view.Date("expiryDate") is DateTime expiry && expiry.Year > 1900 && expiry < DateTime.UtcNow))
            {
                return false;
            }
            return (view["sharedViewUsers"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Any(s =>
                s.Str("userId") == user.Id || s.Str("userName").Equals(user.Username, StringComparison.OrdinalIgnoreCase) ||
                (user.Email.Length > 0 && s.Str("email").Equals(user.Email, StringComparison.OrdinalIgnoreCase)));
        }

        static object Simple(JsonObject view)
        {
            return new { id = view.Str("id"), viewName = view.Str("viewName"), shared = view.Bool("activeSharing") };
        }

        /// <summary>Gives the view's options and shared users their view id, and shared users their user id when they have an account.</summary>
        internal static void Link(ApiStore store, JsonObject view)
        {
            foreach (var option in (view["viewOptions"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                option["id"] = option.Str("id").Length == 0 ? Api.NewId() : option.Str("id");
                option["viewId"] = view.Str("id");
            }
            foreach (var shared in (view["sharedViewUsers"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                shared["id"] = shared.Str("id").Length == 0 ? Api.NewId() : shared.Str("id");
                shared["viewId"] = view.Str("id");
                var account = store.FindUser(shared.Str("userName")) ?? store.FindByEmail(shared.Str("email"));
                if (account != null)
                {
                    shared["userId"] = account.Id;
                    shared["userName"] = account.Username;
                }
                view["neverShared"] = false;
            }
            view["lastUpdated"] = DateTime.UtcNow;
        }

        /// <summary>Creates a view; one posted with an id of the caller's (or an empty id) is stored as a new copy.</summary>
        public static JsonObject NewView(ApiStore store, ApiUser user, JsonObject posted)
        {
            var view = posted.Clone();
            var id = Api.NewId();
            view["id"] = id;
            view["userId"] = user.Id;
            view["referenceNumber"] = ApiStore.NewCode() + ApiStore.NewCode().Substring(0, 2);
            view["authenticationCode"] = ApiStore.NewCode();
            view["creationDate"] = DateTime.UtcNow;
            view["exportToPDFUrl"] = $"/Mobile/HealthRecord/ExportToPDF.aspx?ViewId={id}";
            if (view["neverShared"] == null)
            {
                view["neverShared"] = true;
            }
            foreach (var option in (view["viewOptions"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                option["id"] = string.Empty;
            }
            Link(store, view);
            user.Views.Add(view);
            return view;
        }

        static async Task<IResult> CreateView(HttpContext ctx, ApiStore store)
        {
            var view = NewView(store, ctx.Auth().User, await Api.BodyObject(ctx.Request));
            return Results.Json(Api.Success(view.Str("id")), Api.Json);
        }

        static async Task<IResult> UpdateView(HttpContext ctx, ApiStore store)
        {
            var posted = await Api.BodyObject(ctx.Request);
            var view = ctx.Auth().User.Views.FirstOrDefault(v => v.Str("id") == posted.Str("id"));
            if (view == null)
            {
                return Api.Error(101, "The view was not found.");
            }
            foreach (var key in new[] { "userId", "referenceNumber", "authenticationCode", "creationDate", "exportToPDFUrl" })
            {
                posted.Remove(key);
            }
            view.Merge(posted);
            Link(store, view);
            return Results.Json(Api.Success(view.Str("id")), Api.Json);
        }

        static async Task<IResult> StopSharing(HttpContext ctx)
        {
            var posted = await Api.BodyObject(ctx.Request);
            var view = ctx.Auth().User.Views.FirstOrDefault(v => v.Str("id") == posted.Str("id"));
            if (view == null)
            {
                return Api.Error(101, "The view was not found.");
            }
            view["activeSharing"] = false;
            view["sharedViewUsers"] = new JsonArray();
            view["lastUpdated"] = DateTime.UtcNow;
            return Results.Json(Api.Success(view.Str("id")), Api.Json);
        }

        /// <summary>The personal details of the caller, or of the owner of a view shared with the caller, with the Show* flags the view's options allow.</summary>
        static IResult ViewDetail(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var viewId = ctx.Query("viewId");
            var (view, owner) = viewId.Length == 0 ? (null, user) : FindView(store, user, viewId);
            if (owner == null)
            {
                return Api.Error(101, "The view was not found.");
            }
            var detail = owner.Profile.Clone();
            detail["id"] = owner.Id;
            detail["userId"] = owner.Id;
            detail["email"] = owner.Email;
            detail["isLoggedInUser"] = owner == ctx.Auth().User;
            if (owner.Profile.Date("dateOfBirth") is DateTime birth)
            {
                var today = DateTime.Today;
                detail["ageInYears"] = today.Year - birth.Year - (birth.Date > today.AddYears(-(today.Year - birth.Year)) ? 1 : 0);
            }
            var options = (view?["viewOptions"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            foreach (var (option, flags) in DetailOptions)
            {
                var chosen = view == null || options.Any(o => o.Int("type") == option && !o.Str("value").Equals("false", StringComparison.OrdinalIgnoreCase));
                foreach (var flag in flags)
                {
                    detail[flag] = chosen;
                }
            }
            return Results.Json(detail, Api.Json);
        }

        #endregion
    }
}
