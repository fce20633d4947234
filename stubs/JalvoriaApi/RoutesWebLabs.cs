// Stands in for the app's website: the lab-test pages (/Mobile/Tracker/LabTestsList.aspx,
// LabTestEntry.aspx, LabTestHistory.aspx, LabTestChart.aspx) and the insight and chart pages
// (/Mobile/MyHealth.aspx, /Mobile/Trends/{X}Trends.aspx, /Pages/Charts/{X}Chart.aspx, /Mobile/Charts/MyCharts.aspx,
// /Mobile/MyHealthTimelineMobile.aspx, /Mobile/Insights/MyCondition.aspx). Everything shown is
// computed from what the user has stored: lab results (records "labtests"), tracker readings
// (RoutesTrackers.Readings) and health records. The result form declares the app's scripts actionSave
// and actionDelete, which the WebView posts back with the form; the page they leave is the test's history.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using static JalvoriaApi.RoutesWeb;
using System.Text.RegularExpressions;

namespace JalvoriaApi
{
    public static class RoutesWebLabs
    {
        const string LabResults = "labtests";

        /// <summary>The trend charts: the tracker (internalTitle) whose readings each draws, and the app's chart link.</summary>
        static readonly Dictionary<string, (string Tracker, string ChartPage)> Trends = new Dictionary<string, (string, string)>(StringComparer.OrdinalIgnoreCase)
        {
            ["Activity"] = ("steps", "ActiviesChart"), ["Nutrition"] = ("nutrition", "NutritionChart"), ["Calories"] = ("nutrition", "CaloriesChart"),
            ["Weight"] = ("weight", "WeightChart"), ["Sleep"] = ("sleep", "SleepChart"), ["MyCycle"] = ("period", "PeriodChart"),
            ["QOL"] = ("quality-of-life", "QOLChart"), ["BloodPressure"] = ("blood-pressure", "BloodPressureChart")
        };

        /// <summary>What each health panel shows: a trend above, a record type, or the feed of all readings.</summary>
        static readonly Dictionary<string, string> Panels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["A19B68EC-BA55-4E82-88A1-F46632A0F34C"] = "Activity", ["87CF7853-B0AA-49C1-A78D-7B2C521C3F41"] = "Calories",
            ["1525F502-437A-4A3E-B278-C818831ED2B6"] = "Nutrition", ["F1ED36A6-A291-403A-8FF5-9914624D2116"] = "Weight",
            ["17F4A75B-3E3A-4DCD-8740-B461053CDE6C"] = "Sleep", ["E1918208-110B-474E-BD1B-52319FA68CC5"] = "BloodPressure",
            ["07EFACFE-E246-460C-9C40-A7012E56B0A1"] = "MyCycle", ["4994FC58-8F2C-4FA4-9898-D1D40E62321B"] = "QOL",
            ["785C35BA-5730-4C2D-8DD9-9A3597156021"] = "symptoms", ["839703C8-28EA-4924-9472-E0CBB9225862"] = "conditions",
            ["10FB7C53-3E2A-45F3-B943-B768D8E76EA1"] = "sideeffects", ["5D68579F-E533-4721-A04B-6787526DD68C"] = "allergies",
            ["BDDB2D67-52CD-4C60-BC6D-3B0468A81A35"] = "medicines", ["C02F4EC6-E03E-466D-B43D-25F1B2DE66F3"] = "appointments",
            ["50BC437C-DAB6-42A3-A222-B59195365937"] = LabResults, ["51B80C7E-710B-41ED-97BB-0AF172AB1046"] = "feed"
        };

        /// <summary>The severity/effectiveness entry page (the app opens its tracker) of the record panels that have one.</summary>
        static readonly Dictionary<string, string> LogPages = new Dictionary<string, string>
        {
            ["symptoms"] = "Symptom", ["conditions"] = "Condition", ["sideeffects"] = "SideEffect", ["allergies"] = "Allergy", ["medicines"] = "Treatment"
        };

        /// <summary>The charts of each My charts category.</summary>
        static readonly Dictionary<string, string[]> ChartCategories = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            ["chart-wellbeing"] = new[] { "QOL", "Sleep", "MyCycle" }, ["chart-body"] = new[] { "Weight", "BloodPressure" }, ["chart-activity"] = new[] { "Activity", "Nutrition", "Calories" }
        };

        public static void MapWebLabRoutes(this WebApplication app)
        {
            app.MapGet("/Mobile/Tracker/LabTestsList.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => LabTestsList(store, user)));
            app.MapGet("/Mobile/Tracker/LabTestEntry.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => ShowEntry(ctx, store, user)));
            app.MapPost("/Mobile/Tracker/LabTestEntry.aspx", async (HttpContext ctx, ApiStore store) => RoutesWeb.WebUser(ctx, store) is ApiUser user ? await PostEntry(ctx, store, user) : Denied());
            app.MapGet("/Mobile/Tracker/LabTestHistory.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => LabTestHistory(ctx, store, user)));
            app.MapGet("/Mobile/Tracker/LabTestChart.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => LabTestChart(ctx, store, user)));
            foreach (var trend in Trends.Keys)
            {
                app.MapGet($"/Mobile/Trends/{trend}Trends.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => RoutesWeb.Page(trend, Chart(Readings(store, user, trend)))));
                app.MapGet($"/Pages/Charts/{Trends[trend].ChartPage}.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => RoutesWeb.Page(trend, Chart(Readings(store, user, trend)))));
            }
            app.MapGet("/Mobile/MyHealthMenu.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => MyHealthMenu(store, user)));
            app.MapGet("/Mobile/MyHealth.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => MyHealth(ctx, store, user)));
            app.MapGet("/Mobile/Charts/MyCharts.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => MyCharts(ctx, store, user)));
            app.MapGet("/Mobile/MyHealthTimelineMobile.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Timeline(store, user)));
            app.MapGet("/Mobile/Insights/MyCondition.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => MyCondition(ctx, store, user)));
        }

        #region Lab tests

        static IEnumerable<JsonObject> ResultsOf(ApiUser user, string labTestId)
        {
            return user.List(LabResults).Where(r => r.Str("labTestId") == labTestId).OrderByDescending(r => r.Date("recordDate") ?? DateTime.MinValue);
        }

        static IEnumerable<(DateTime Date, string Value, string Unit)> Points(JsonObject test, IEnumerable<JsonObject> results)
        {
            return results.Select(r => (r.Date("recordDate") ?? DateTime.MinValue, r.Str("value"), test.Str("unit"))).OrderBy(p => p.Item1);
        }

        /// <summary>My lab results: each test the user tracks, its latest result, and a link to record one.</summary>
        static IResult LabTestsList(ApiStore store, ApiUser user)
        {
            var html = new StringBuilder();
            foreach (var test in store.List("labTests").Where(t => user.EnabledLabTests.Contains(t.Str("id"))))
            {
                var latest = ResultsOf(user, test.Str("id")).FirstOrDefault();
                html.Append($"<h2>{Enc(test.Str("name"))}</h2><p>{Enc(test.Str("fullName"))}: ")
                    .Append(latest == null ? "no results yet" : $"{Enc(latest.Str("value"))} {Enc(test.Str("unit"))} on {latest.Date("recordDate"):yyyy-MM-dd}")
                    .Append($" (reference {Enc(test.Str("referenceValue"))})</p><a href=\"LabTestEntry.aspx?LabTestId={Uri.EscapeDataString(test.Str("id"))}\">Record {Enc(test.Str("name"))}</a>");
            }
            return RoutesWeb.Page("Lab results", html.Append("<a href=\"/Pages/HealthRecord/ManageLabTests.aspx\">Manage lab tests</a>").ToString());
        }

        /// <summary>The result form: a new result of the test, or the stored one EntryId names (with delete).</summary>
        static IResult ShowEntry(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var test = store.Item("labTests", ctx.Query("LabTestId"));
            var entryId = ctx.Query("EntryId");
            var entry = entryId.Length == 0 ? new JsonObject() : user.List(LabResults).FirstOrDefault(r => r.Str("id") == entryId);
            if (entry != null && test == null)
            {
                test = store.Item("labTests", entry.Str("labTestId"));
            }
            return test == null || entry == null ? NotFound("Lab result") : EntryForm(test, entry, string.Empty);
        }

        static IResult EntryForm(JsonObject test, JsonObject entry, string error)
        {
            var html = new StringBuilder(Error(error))
                .Append($"<h1>{Enc(test.Str("fullName"))}</h1><p>Reference {Enc(test.Str("referenceValue"))} {Enc(test.Str("unit"))}</p><form method=\"post\" action=\"\">")
                .Append($"<label for=\"recordDate\">Date</label><input type=\"date\" id=\"recordDate\" name=\"recordDate\" value=\"{entry.Date("recordDate"):yyyy-MM-dd}\">")
                .Append($"<label for=\"value\">Result ({Enc(test.Str("unit"))})</label><input type=\"number\" id=\"value\" name=\"value\" value=\"{Enc(entry.Str("value"))}\">")
                .Append(entry.Str("id").Length > 0 ? "<script>function actionSave() { } function actionDelete() { }</script>" : "<script>function actionSave() { }</script>");
            return RoutesWeb.Page(test.Str("name"), html.Append("</form>").ToString());
        }

        /// <summary>Saves the posted result (a number is required) or deletes the entry; answers "success", a script's
        /// with the test's history (where the website goes after it).</summary>
        static async Task<IResult> PostEntry(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var posted = await ctx.Request.ReadFormAsync();
            var entryId = ctx.Query("EntryId");
            var entry = entryId.Length == 0 ? null : user.List(LabResults).FirstOrDefault(r => r.Str("id") == entryId);
            var test = store.Item("labTests", entry?.Str("labTestId") ?? ctx.Query("LabTestId"));
            if (test == null || (entryId.Length > 0 && entry == null))
            {
                return NotFound("Lab result");
            }
            if (posted["script"] == "actionDelete")
            {
                user.List(LabResults).Remove(entry);
                return History(user, test, "success");
            }
            var text = posted["value"].ToString().Trim();
            var date = Api.ParseDate(posted["recordDate"].ToString()) ?? DateTime.Now;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                var shown = new JsonObject { ["id"] = entryId, ["recordDate"] = Api.IsoDate(date), ["value"] = text };
                return EntryForm(test, shown, text.Length == 0 ? "Result is required." : "Result must be a number.");
            }
            RecordTypes.Save(store, user, LabResults, new JsonObject { ["id"] = entryId, ["labTestId"] = test.Str("id"), ["recordDate"] = Api.IsoDate(date), ["value"] = value });
            return posted["script"] == "actionSave" ? History(user, test, "success") : Results.Text("success", "text/plain");
        }

        static IResult LabTestHistory(HttpContext ctx, ApiStore store, ApiUser user)
        {
            return store.Item("labTests", ctx.Query("LabTestId")) is JsonObject test ? History(user, test, string.Empty) : NotFound("Lab test");
        }

        /// <summary>The test's results, newest first, each a link to its edit form; result: the value of the script that led here.</summary>
        static IResult History(ApiUser user, JsonObject test, string result)
        {
            var id = Uri.EscapeDataString(test.Str("id"));
            var links = ResultsOf(user, test.Str("id")).Select(r =>
                $"<a href=\"LabTestEntry.aspx?ShowHistory=false&amp;LabTestId={id}&amp;EntryId={Uri.EscapeDataString(r.Str("id"))}\">{r.Date("recordDate"):yyyy-MM-dd} {Enc(r.Str("value"))} {Enc(test.Str("unit"))}</a>");
            return RoutesWebTracker.Html(test.Str("name"), $"<h1>{Enc(test.Str("fullName"))}</h1>" + (links.Any() ? string.Concat(links) : "<p>No results yet.</p>"), result);
        }

        static IResult LabTestChart(HttpContext ctx, ApiStore store, ApiUser user)
        {
            return store.Item("labTests", ctx.Query("LabTestId")) is JsonObject test
                ? RoutesWeb.Page(test.Str("name"), $"<h1>{Enc(test.Str("fullName"))}</h1><p>Reference {Enc(test.Str("referenceValue"))}</p>" + Chart(Points(test, ResultsOf(user, test.Str("id"))).ToList()))
                : NotFound("Lab test");
        }

        #endregion

        #region Charts

        /// <summary>The trend's tracker readings, oldest first.</summary>
        static List<(DateTime Date, string Value, string Unit)> Readings(ApiStore store, ApiUser user, string trend)
        {
            var tracker = store.List("trackers").FirstOrDefault(t => t.Str("internalTitle") == Trends[trend].Tracker);
            return user.List(RoutesTrackers.Readings).Where(r => r.Str("trackerId") == tracker?.Str("id") && !r.Bool("draft"))
                       .Select(r => (r.Date("recordDate") ?? DateTime.MinValue, r.Str("value"), r.Str("unit").Length > 0 ? r.Str("unit") : tracker.Str("unit")))
                       .OrderBy(p => p.Item1).ToList();
        }

        /// <summary>A chart as text: the summary of the points (the leading number of each value), then each point.</summary>
        static string Chart(List<(DateTime Date, string Value, string Unit)> points)
        {
            if (points.Count == 0)
            {
                return "<p>No entries yet.</p>";
            }
            var numbers = points.Select(p => Regex.Match(p.Value, @"^-?\d+(\.\d+)?")).Where(m => m.Success).Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToList();
            var last = points[^1];
            var html = new StringBuilder($"<p>{points.Count} entries. Latest: {Enc(last.Value)} {Enc(last.Unit)} on {last.Date:yyyy-MM-dd}.");
            if (numbers.Count > 0)
            {
                html.Append(string.Format(CultureInfo.InvariantCulture, " Lowest {0}, highest {1}, average {2:0.##}.", numbers.Min(), numbers.Max(), numbers.Average()));
            }
            html.Append("</p><ul>");
            foreach (var point in points)
            {
                html.Append($"<li>{point.Date:yyyy-MM-dd}: {Enc(point.Value)} {Enc(point.Unit)}</li>");
            }
            return html.Append("</ul>").ToString();
        }

        /// <summary>The My Health dashboard: the panels the user shows, in the user's order, each a link to its page.</summary>
        static IResult MyHealthMenu(ApiStore store, ApiUser user)
        {
            var panels = store.List("healthPanels").Select(p => RoutesMyHealth.ForUser(user, p)).Where(p => p.Bool("active")).OrderBy(p => p.Int("sortOrder"));
            return RoutesWeb.Page("My health", string.Concat(panels.Select(p => $"<a href=\"MyHealth.aspx?HealthPanelId={p.Str("id")}\">{Enc(p.Str("name"))}</a>")));
        }

        /// <summary>A health panel (HealthPanelId), else every panel: its chart or records, a link to its
        /// chart or its entry page, or when it holds nothing the link the app turns into its no-data page.</summary>
        static IResult MyHealth(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var panelId = ctx.Query("HealthPanelId");
            if (panelId.Length == 0)
            {
                var panels = store.List("healthPanels").Where(p => Panels.ContainsKey(p.Str("id")));
                return RoutesWeb.Page("My health", string.Concat(panels.Select(p => $"<a href=\"?HealthPanelId={p.Str("id")}\">{Enc(p.Str("name"))}</a>")));
            }
            if (store.Item("healthPanels", panelId) is not JsonObject panel || !Panels.TryGetValue(panelId, out var kind))
            {
                return NotFound("Health panel");
            }
            var html = new StringBuilder($"<h1>{Enc(panel.Str("name"))}</h1>");
            var empty = $"<a href=\"?DataFound=0&amp;HealthPanelId={panelId}&amp;{{0}}\">{{1}}</a>";
            if (Trends.ContainsKey(kind))
            {
                var points = Readings(store, user, kind);
                html.Append(Chart(points)).Append(points.Count == 0 ? string.Format(empty, "Update", "Log an entry") : $"<a href=\"/Pages/Charts/{Trends[kind].ChartPage}.aspx\">See the chart</a>");
            }
            else if (kind == "feed")
            {
                var readings = user.List(RoutesTrackers.Readings).Where(r => !r.Bool("draft")).OrderByDescending(r => r.Date("recordDate"));
                html.Append(string.Concat(readings.Select(r => $"<p>{r.Date("recordDate"):yyyy-MM-dd} {Enc(store.Item("trackers", r.Str("trackerId"))?.Str("name"))}: {Enc(r.Str("value"))} {Enc(r.Str("unit"))}</p>")));
            }
            else
            {
                var type = RecordTypes.Get(kind);
                var rows = RecordTypes.Newest(user, type).Select(r => RecordTypes.Row(store, type, r)).ToList();
                html.Append(string.Concat(rows.Select(r => $"<p>{r.Date("recordDate"):yyyy-MM-dd} {Enc(r.Str("name"))} {Enc(kind == LabResults ? ValueOf(user, r.Str("id")) : r.Str("statusName"))}</p>")));
                html.Append(rows.Count == 0 ? string.Format(empty, "Add", "Add") : LogPages.TryGetValue(kind, out var log) ? $"<a href=\"/Pages/{log}TrackerEntry.aspx\">Log {Enc(panel.Str("name").ToLowerInvariant())}</a>" : string.Empty);
            }
            return RoutesWeb.Page(panel.Str("name"), html.ToString());
        }

        static string ValueOf(ApiUser user, string resultId)
        {
            return user.List(LabResults).FirstOrDefault(r => r.Str("id") == resultId)?.Str("value") ?? string.Empty;
        }

        /// <summary>The charts of a My charts category: each with its summary and a link to its trend page.</summary>
        static IResult MyCharts(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var category = store.Item("chartCategories", ctx.Query("CategoryId"));
            if (category == null || !ChartCategories.TryGetValue(category.Str("id"), out var trends))
            {
                return NotFound("Chart category");
            }
            var html = new StringBuilder($"<h1>{Enc(category.Str("name"))}</h1>");
            foreach (var trend in trends)
            {
                html.Append($"<h2>{trend}</h2>").Append(Chart(Readings(store, user, trend))).Append($"<a href=\"/Mobile/Trends/{trend}Trends.aspx\">{trend} trends</a>");
            }
            return RoutesWeb.Page(category.Str("name"), html.ToString());
        }

        #endregion

        #region Timeline and condition insights

        /// <summary>The health timeline: every stored record and tracker reading, newest first.</summary>
        static IResult Timeline(ApiStore store, ApiUser user)
        {
            var entries = RecordTypes.All.SelectMany(t => user.List(t.Key).Select(r => RecordTypes.TimelineEntry(store, t, r)))
                                         .Concat(RoutesTrackers.TimelineEntries(store, user, new JsonObject { ["showTrackers"] = true, ["showDevices"] = true }).Select(e => e.Entry))
                                         .OrderByDescending(e => e.Date("recordDate"));
            var html = string.Concat(entries.Select(e => $"<p>{e.Date("recordDate"):yyyy-MM-dd} {Enc(e.Str("title"))} {Enc(e.Str("reading"))} {Enc(e.Str("readingUnit"))} {Enc(e.Str("subTitle"))}</p>"));
            return RoutesWeb.Page("My health timeline", html.Length == 0 ? "<p>Nothing recorded yet.</p>" : html);
        }

        /// <summary>One of the user's conditions: its dates and status, and the symptoms recorded with it.</summary>
        static IResult MyCondition(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var id = ctx.Query("UserConditionId");
            if (user.List("conditions").FirstOrDefault(r => r.Str("id").Equals(id, StringComparison.OrdinalIgnoreCase)) is not JsonObject condition)
            {
                return NotFound("Condition");
            }
            var row = RecordTypes.Row(store, RecordTypes.Get("conditions"), condition);
            var symptoms = user.List("symptoms").Where(s => s.Str("userConditionId").Equals(id, StringComparison.OrdinalIgnoreCase)).Select(s => RecordTypes.Name(store, "symptoms", s)).ToList();
            var html = $"<h1>{Enc(row.Str("name"))}</h1><p>Since {row.Date("recordDate"):yyyy-MM-dd}. {Enc(row.Str("statusName"))}.</p>" +
                       (symptoms.Count == 0 ? "<p>No symptoms recorded with this condition.</p>" : $"<p>Symptoms: {Enc(string.Join(", ", symptoms))}</p>");
            return RoutesWeb.Page(row.Str("name"), html);
        }

        #endregion

        static IResult NotFound(string what)
        {
            return RoutesWeb.Page(what, $"<p>{what} not found.</p>", 404);
        }
    }
}
