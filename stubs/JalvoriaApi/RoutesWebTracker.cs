// Stands in for the app's website: the tracker pages the app opens in WebViews. The entry
// form of a tracker (/Mobile/Tracker/TrackerEntry.aspx and its Allergy, Symptom, SideEffect, Condition,
// Treatment and Nutrition variants), new, from the user's draft, or (EntryId=) a stored entry, its fields
// split over the tracker's steps; the page's script functions (actionNext, actionPrevious, getCurrentStep,
// actionSave, actionSaveDraft, actionDelete, actionCancel, loadTrackerImage, deleteTrackerImage,
// getTrackerImageUrls) run here when the WebView posts the form with script=name (see FormsHeadless'
// WebView), their value in <meta name="script-result">. Entries are the readings of RoutesTrackers (the
// journal tracker's are the user's journal records), so tiles, charts and the timeline read them. Also the
// history (TrackerHistory.aspx), the chart (TrackerChart.aspx) and the goal (TrackerGoals.aspx).
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using static JalvoriaApi.RoutesWeb;

namespace JalvoriaApi
{
    public static class RoutesWebTracker
    {
        const string JournalTrackerId = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";
        const string Goals = "trackergoals";

        /// <summary>The health-record entry pages: the record type they rate and the page adding one.</summary>
        static readonly Dictionary<string, (string Type, string AddPage, string ListPage)> Kinds = new()
        {
            ["Allergy"] = ("allergies", "AddAllergy", "Allergies"),
            ["Symptom"] = ("symptoms", "AddSymptom", "Symptoms"),
            ["SideEffect"] = ("sideeffects", "AddSideEffect", "SideEffects"),
            ["Condition"] = ("conditions", "AddCondition", "Conditions"),
            ["Treatment"] = ("medicines", "AddMedicine", "Medicines")
        };

        /// <summary>The entry page the app opens for a tracker (TrackerEntryViewModel), by tracker id; any other's is TrackerEntry.aspx.</summary>
        static readonly Dictionary<string, string> EntryPages = new()
        {
            ["1"] = "Allergy", ["2"] = "Symptom", ["b7ae49ac-dd5a-4f67-8d53-95e28531b73c"] = "Symptom", ["3"] = "SideEffect", ["4"] = "Condition", ["5"] = "Treatment"
        };

        public static void MapWebTrackerRoutes(this WebApplication app)
        {
            foreach (var kind in Kinds.Keys.Append(string.Empty))
            {
                app.MapGet($"/Mobile/Tracker/{kind}TrackerEntry.aspx", (HttpContext ctx, ApiStore store) => Entry(ctx, store, kind, null));
                app.MapPost($"/Mobile/Tracker/{kind}TrackerEntry.aspx", async (HttpContext ctx, ApiStore store) => Entry(ctx, store, kind, await ctx.Request.ReadFormAsync()));
            }
            app.MapGet("/Mobile/Tracker/NutritionTrackerEntry.aspx", (HttpContext ctx, ApiStore store) => WebUser(ctx, store) is ApiUser user ? Readings(store, user, ctx.Query("TrackerId"), false) : Denied());
            app.MapGet("/Mobile/Tracker/TrackerHistory.aspx", (HttpContext ctx, ApiStore store) => WebUser(ctx, store) is ApiUser user ? Readings(store, user, ctx.Query("TrackerId"), true) : Denied());
            app.MapGet("/Mobile/Tracker/TrackerChart.aspx", (HttpContext ctx, ApiStore store) => WebUser(ctx, store) is ApiUser user ? Chart(store, user, ctx.Query("ChartId") + ctx.Query("CategoryId")) : Denied());
            app.MapGet("/Mobile/Tracker/TrackerGoals.aspx", (HttpContext ctx, ApiStore store) => Goal(ctx, store, null));
            app.MapPost("/Mobile/Tracker/TrackerGoals.aspx", async (HttpContext ctx, ApiStore store) => Goal(ctx, store, await ctx.Request.ReadFormAsync()));
        }

        #region Entry form

        sealed record Field(string Name, string Label, string Kind, bool Required, List<(string Value, string Text)> Options = null);

        static List<Field> Fields(ApiStore store, ApiUser user, JsonObject tracker, string kind)
        {
            if (tracker.Str("id") == JournalTrackerId)
            {
                return new List<Field> { new("title", "Title", "text", true), new("recordDate", "Date", "date", false), new("notes", "Entry", "area", true) };
            }
            var fields = new List<Field> { new("recordDate", "Date", "date", false) };
            if (Kinds.TryGetValue(kind, out var rated))
            {
                var records = RecordTypes.Newest(user, RecordTypes.Get(rated.Type)).Select(r => (r.Str("id"), RecordTypes.Name(store, rated.Type, r))).ToList();
                fields.Add(new("recordId", RecordTypes.Get(rated.Type).CustomField, "pick", true, records));
                fields.Add(new("value", kind == "Treatment" ? "Effectiveness" : "Severity", "pick", true, Enumerable.Range(1, 5).Select(i => (i.ToString(), i.ToString())).ToList()));
            }
            else
            {
                fields.Add(new("value", $"Reading {tracker.Str("unit")}".Trim(), "text", true));
            }
            fields.Add(new("notes", "Notes", "area", false));
            return fields;
        }

        /// <summary>The step (1..steps) a field is asked in: one field a step, the rest in the last.</summary>
        static int StepOf(int index, int steps) => Math.Min(index + 1, steps);

        /// <summary>The stored entry the address names: a journal record, else a reading (or the draft when none is named).</summary>
        static JsonObject Stored(ApiUser user, string trackerId, string entryId)
        {
            if (entryId.Length == 0)
            {
                return user.List(RoutesTrackers.Readings).LastOrDefault(r => r.Str("trackerId") == trackerId && r.Bool("draft"));
            }
            var list = user.List(trackerId == JournalTrackerId ? "journal" : RoutesTrackers.Readings);
            return list.FirstOrDefault(r => r.Str("id") == entryId && (trackerId == JournalTrackerId || r.Str("trackerId") == trackerId));
        }

        /// <summary>Shows the form (posted is null) or runs the script function the WebView posted.</summary>
        static IResult Entry(HttpContext ctx, ApiStore store, string kind, IFormCollection posted)
        {
            if (WebUser(ctx, store) is not ApiUser user)
            {
                return Denied();
            }
            var tracker = store.Item("trackers", ctx.Query("TrackerId"));
            var entryId = ctx.Query("EntryId");
            var stored = tracker == null ? null : Stored(user, tracker.Str("id"), entryId);
            if (tracker == null || (entryId.Length > 0 && stored == null))
            {
                return Page("Tracker", "<p>The entry was not found.</p>", 404);
            }
            var fields = Fields(store, user, tracker, kind);
            var steps = Math.Max(1, tracker.Int("stepsCount"));
            var values = fields.ToDictionary(f => f.Name, f => f.Kind == "date" ? stored?.Date(f.Name)?.ToString("yyyy-MM-dd") ?? string.Empty : stored?.Str(f.Name) ?? string.Empty);
            values["imageUrl"] = stored?.Str("imageUrl") ?? string.Empty;
            var step = stored != null && entryId.Length == 0 ? Math.Clamp(stored.Int("step"), 1, steps) : 1;
            if (posted == null)
            {
                return Form(tracker, fields, values, step, steps, kind, string.Empty, string.Empty);
            }

            foreach (var name in values.Keys.ToList())
            {
                values[name] = posted[name].ToString().Trim();
            }
            step = int.TryParse(posted["step"], out var at) ? Math.Clamp(at, 1, steps) : 1;
            var argument = posted["argument"].ToString();
            string Missing(int upTo) => fields.Where((f, i) => StepOf(i, steps) <= upTo && f.Required && values[f.Name].Length == 0).Select(f => f.Label + " is required.").FirstOrDefault();
            switch (posted["script"].ToString())
            {
                case "actionNext":
                    var missing = Missing(step);
                    return missing == null ? Form(tracker, fields, values, Math.Min(step + 1, steps), steps, kind, string.Empty, "true")
                                           : Form(tracker, fields, values, step, steps, kind, missing, "false");
                case "actionPrevious":
                    return Form(tracker, fields, values, Math.Max(step - 1, 1), steps, kind, string.Empty, "true");
                case "getCurrentStep":
                    return Form(tracker, fields, values, step, steps, kind, string.Empty, step.ToString(CultureInfo.InvariantCulture));
                case "loadTrackerImage":
                case "deleteTrackerImage":
                    var images = values["imageUrl"].Split(',', StringSplitOptions.RemoveEmptyEntries).Where(u => u != argument);
                    values["imageUrl"] = string.Join(",", posted["script"] == "loadTrackerImage" ? images.Append(argument) : images);
                    return Form(tracker, fields, values, step, steps, kind, string.Empty, "true");
                case "getTrackerImageUrls":
                    return Form(tracker, fields, values, step, steps, kind, string.Empty, values["imageUrl"]);
                case "actionCancel":
                    return Results.Redirect(ctx.Request.Path + ctx.Request.QueryString);
                case "actionDelete":
                    if (stored == null)
                    {
                        return Results.Text("error", "text/plain");
                    }
                    user.List(tracker.Str("id") == JournalTrackerId ? "journal" : RoutesTrackers.Readings).Remove(stored);
                    return Readings(store, user, tracker.Str("id"), true, "success");
                case "actionSaveDraft":
                case "actionSave":
                    var draft = posted["script"] == "actionSaveDraft";
                    var error = draft ? null : Missing(steps);
                    if (error != null)
                    {
                        return Form(tracker, fields, values, step, steps, kind, error, "error");
                    }
                    Save(store, user, tracker, values, draft ? step : 0, entryId.Length > 0 ? entryId : null);
                    return Readings(store, user, tracker.Str("id"), true, "success");
            }
            return Form(tracker, fields, values, step, steps, kind, string.Empty, string.Empty);
        }

        static void Save(ApiStore store, ApiUser user, JsonObject tracker, Dictionary<string, string> values, int draftStep, string entryId)
        {
            var date = Api.ParseDate(values["recordDate"]) ?? DateTime.Now;
            if (tracker.Str("id") == JournalTrackerId && draftStep == 0)
            {
                RecordTypes.Save(store, user, "journal", new JsonObject
                {
                    ["id"] = entryId ?? string.Empty, ["title"] = values["title"], ["notes"] = values["notes"],
                    ["recordDate"] = Api.IsoDate(date), ["imageUrl"] = values["imageUrl"]
                });
                return;
            }
            user.List(RoutesTrackers.Readings).RemoveAll(r => r.Str("trackerId") == tracker.Str("id") && r.Bool("draft"));
            var reading = RoutesTrackers.AddReading(user, tracker.Str("id"), date, values.GetValueOrDefault("value", string.Empty), tracker.Str("unit"), "user", entryId);
            foreach (var (name, value) in values.Where(v => v.Key != "value" && v.Key != "recordDate"))
            {
                reading[name] = value;
            }
            if (draftStep > 0)
            {
                reading["draft"] = true;
                reading["step"] = draftStep;
            }
        }

        static IResult Form(JsonObject tracker, List<Field> fields, Dictionary<string, string> values, int step, int steps, string kind, string error, string result)
        {
            var html = new StringBuilder(Error(error))
                .Append($"<p>{Enc(tracker.Str("name"))}: step {step} of {steps}</p><form method=\"post\" action=\"\">")
                .Append($"<input type=\"hidden\" name=\"step\" value=\"{step}\"><input type=\"hidden\" name=\"imageUrl\" value=\"{Enc(values["imageUrl"])}\">");
            for (int i = 0; i < fields.Count; i++)
            {
                var field = fields[i];
                var value = values[field.Name];
                if (StepOf(i, steps) != step)
                {
                    html.Append($"<input type=\"hidden\" name=\"{field.Name}\" value=\"{Enc(value)}\">");
                    continue;
                }
                html.Append(field.Kind switch
                {
                    "area" => Area(field.Name, field.Label, value),
                    "pick" => Choice(field.Name, field.Label, value, field.Options),
                    _ => RoutesWeb.Field(field.Name, field.Label, value, field.Kind),
                });
            }
            html.Append("</form><a href=\"/Tracker/uploadtrackerimage.html\">Add a photo</a>");
            foreach (var url in values["imageUrl"].Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                html.Append($"<a href=\"/Mobile/Tracker/viewtrackerimageurl.html?imageurl={Enc(url)}\">Photo</a>");
            }
            if (Kinds.TryGetValue(kind, out var rated))
            {
                var covid = tracker.Bool("isCovid19") ? "?Covid19=true" : string.Empty;
                html.Append($"<a href=\"/Mobile/HealthRecord/{rated.AddPage}.aspx{covid}\">Add new</a><a href=\"/Pages/HealthRecord/{rated.ListPage}.aspx{covid}\">My list</a>");
            }
            html.Append("<script>function actionNext() { } function actionPrevious() { } function getCurrentStep() { } function actionSave() { } function actionSaveDraft() { } ")
                .Append("function actionDelete() { } function actionCancel() { } function loadTrackerImage(url) { } function deleteTrackerImage(url) { } function getTrackerImageUrls() { }</script>");
            return Html(tracker.Str("name"), html.ToString(), result);
        }

        /// <summary>A page answering a script function: its value in the script-result meta.</summary>
        internal static IResult Html(string title, string body, string result)
        {
            return Results.Content($"<!DOCTYPE html><html><head><title>{Enc(title)}</title><meta name=\"script-result\" content=\"{Enc(result)}\"></head><body>{body}</body></html>",
                "text/html; charset=utf-8", Encoding.UTF8);
        }

        #endregion

        #region Pages that show

        /// <summary>The tracker's entries, newest first: in the history each opens the tracker's entry form (the page a saved or deleted entry shows).</summary>
        static IResult Readings(ApiStore store, ApiUser user, string trackerId, bool links, string result = "")
        {
            var tracker = store.Item("trackers", trackerId);
            if (tracker == null)
            {
                return Page("Tracker", "<p>The tracker was not found.</p>", 404);
            }
            var entries = trackerId == JournalTrackerId
                ? user.List("journal").Select(r => (Id: r.Str("id"), Date: r.Date("recordDate"), Text: r.Str("title")))
                : user.List(RoutesTrackers.Readings).Where(r => r.Str("trackerId") == trackerId && !r.Bool("draft")).Select(r => (Id: r.Str("id"), Date: r.Date("recordDate"), Text: $"{r.Str("value")} {r.Str("unit")}".Trim()));
            var html = new StringBuilder($"<h1>{Enc(tracker.Str("name"))}</h1>");
            foreach (var (id, date, text) in entries.OrderByDescending(e => e.Date))
            {
                var line = $"{date:yyyy-MM-dd} {text}";
                html.Append(links ? $"<a href=\"/Mobile/Tracker/{EntryPages.GetValueOrDefault(trackerId)}TrackerEntry.aspx?ShowHistory=false&amp;TrackerId={Enc(trackerId)}&amp;EntryId={Enc(id)}\">{Enc(line)}</a>" : $"<p>{Enc(line)}</p>");
            }
            return Html(tracker.Str("name"), html.ToString(), result);
        }

        /// <summary>The chart: the tracker's numeric readings in date order, lowest and highest.</summary>
        static IResult Chart(ApiStore store, ApiUser user, string trackerId)
        {
            var tracker = store.Item("trackers", trackerId);
            if (tracker == null)
            {
                return Page("Chart", "<p>The chart was not found.</p>", 404);
            }
            var points = user.List(RoutesTrackers.Readings).Where(r => r.Str("trackerId") == trackerId && !r.Bool("draft"))
                .Select(r => (Date: r.Date("recordDate") ?? DateTime.MinValue, Ok: double.TryParse(r.Str("value"), NumberStyles.Float, CultureInfo.InvariantCulture, out var v), Value: v))
                .Where(p => p.Ok).OrderBy(p => p.Date).ToList();
            var html = new StringBuilder($"<h1>{Enc(tracker.Str("name"))}</h1>");
            html.Append(points.Count == 0 ? "<p>No readings yet.</p>" : $"<p>Lowest {points.Min(p => p.Value)} highest {points.Max(p => p.Value)} {Enc(tracker.Str("unit"))}</p>");
            foreach (var point in points)
            {
                html.Append($"<p>{point.Date:yyyy-MM-dd}: {point.Value.ToString(CultureInfo.InvariantCulture)}</p>");
            }
            return Page("Chart", html.ToString());
        }

        /// <summary>The tracker's goal: a target and the date to reach it, kept with the user's goals.</summary>
        static IResult Goal(HttpContext ctx, ApiStore store, IFormCollection posted)
        {
            if (WebUser(ctx, store) is not ApiUser user)
            {
                return Denied();
            }
            var tracker = store.Item("trackers", ctx.Query("TrackerId"));
            if (tracker == null || !tracker.Bool("hasGoal"))
            {
                return Page("Goal", "<p>This tracker has no goal.</p>", 404);
            }
            var goals = user.List(Goals);
            var goal = goals.FirstOrDefault(g => g.Str("trackerId") == tracker.Str("id"));
            var error = string.Empty;
            if (posted != null)
            {
                var target = posted["target"].ToString().Trim();
                if (target.Length == 0)
                {
                    error = "The target is required.";
                }
                else
                {
                    goals.Remove(goal);
                    goals.Add(goal = new JsonObject { ["id"] = Api.NewId(), ["trackerId"] = tracker.Str("id"), ["target"] = target, ["byDate"] = posted["byDate"].ToString() });
                }
            }
            var html = new StringBuilder($"<h1>{Enc(tracker.Str("name"))}</h1>")
                .Append(error.Length > 0 ? $"<p class=\"error\">{Enc(error)}</p>" : goal != null ? $"<p>Goal: {Enc(goal.Str("target"))} {Enc(tracker.Str("unit"))}</p>" : "<p>No goal set.</p>")
                .Append("<form method=\"post\" action=\"\"><label for=\"target\">Target</label>")
                .Append($"<input type=\"text\" id=\"target\" name=\"target\" value=\"{Enc(goal?.Str("target"))}\"><label for=\"byDate\">By</label>")
                .Append($"<input type=\"date\" id=\"byDate\" name=\"byDate\" value=\"{Enc(goal?.Str("byDate"))}\"><button type=\"submit\">Save goal</button></form>");
            return Page("Goal", html.ToString());
        }

        #endregion
    }
}
