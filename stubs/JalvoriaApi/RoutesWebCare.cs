// Stands in for the app's website: the pages of the home feed, the health record, the circle of care
// and the viewer that the app opens in CustomWebView. The Today feed's cards are links
// (/pwa/{add,view,update}/{type}/{id}[/{entryId}]) that the app opens natively; the PWA health record
// (/health-record?ViewId=) shows the sections a view's options choose, with links to the user's other
// views (/pwa/ion-select-change?ViewId=) and to its filter page (the default view's too), which saves the
// chosen sections and dates into the view (or a new named view) and sends the app back to the record;
// its script's setSelectedViewFunction (the app's view selector) shows the view it names.
// The carer invitation, sub-account and share forms store through the same helpers as the REST routes;
// the viewer pages show the records, readings, documents and journal notes of a view shared with the
// user. Each page is for the user the cookies name (RoutesWeb.WebUser).
using System.Text;
using System.Text.Json.Nodes;
using static JalvoriaApi.RoutesWeb;

namespace JalvoriaApi
{
    public static class RoutesWebCare
    {
        /// <summary>The record sections of a view: HealthRecordViewOptionType, record type, label.</summary>
        static readonly (int Option, string Type, string Label)[] Sections =
        {
            (8, "conditions", "Conditions"), (3, "medicines", "Medicines"), (2, "allergies", "Allergies"), (5, "symptoms", "Symptoms"),
            (4, "sideeffects", "Side effects"), (1, "appointments", "Appointments"), (6, "immunisations", "Immunisations"),
            (11, "procedures", "Procedures"), (13, "observations", "Observations"), (25, "familyhistory", "Family history")
        };

        const int DateFrom = 21, DateTo = 22, Documents = 39, Notes = 10, Trackers = 15;

        public static void MapWebCareRoutes(this WebApplication app)
        {
            app.MapGet("/health-record", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => HealthRecord(store, user, ctx.Query("ViewId"))));
            app.MapPost("/health-record", (HttpContext ctx, ApiStore store) => WebAsync(ctx, store, async user =>
                HealthRecord(store, user, (await ctx.Request.ReadFormAsync()) is var form && form["script"] == "setSelectedViewFunction" ? form["argument"].ToString() : ctx.Query("ViewId"))));
            app.MapGet("/MonoX/Mobile/HealthRecord/HealthRecordFilters.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Filters(ctx, user, null)));
            app.MapPost("/MonoX/Mobile/HealthRecord/HealthRecordFilters.aspx", (HttpContext ctx, ApiStore store) => WebAsync(ctx, store, user => SaveFilters(ctx, store, user)));
            app.MapGet("/Mobile/Profile/AddContributor.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => ContributorForm(new JsonObject(), null)));
            app.MapPost("/Mobile/Profile/AddContributor.aspx", (HttpContext ctx, ApiStore store) => WebAsync(ctx, store, user => AddContributor(ctx, store, user)));
            app.MapGet("/Mobile/Profile/AddSubAccount.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => SubAccountForm(new JsonObject(), null)));
            app.MapPost("/Mobile/Profile/AddSubAccount.aspx", (HttpContext ctx, ApiStore store) => WebAsync(ctx, store, user => AddSubAccount(ctx, store, user)));
            app.MapGet("/Mobile/HealthRecord/ShareView.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => OwnView(ctx, user) is JsonObject view ? ShareForm(view, null) : NotFound()));
            app.MapPost("/Mobile/HealthRecord/ShareView.aspx", (HttpContext ctx, ApiStore store) => WebAsync(ctx, store, user => Share(ctx, store, user)));
            app.MapGet("/Mobile/HealthRecord/ExportToPDF.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => OwnView(ctx, user) is JsonObject view ? Record(store, user, view, string.Empty) : NotFound()));
            app.MapGet("/Mobile/Profile/Contributor.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Carers(ctx, store, user)));
            app.MapGet("/Mobile/Viewer/SharedView.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => SharedList(ctx, store, user)));
            app.MapGet("/Mobile/Viewer/SharedHealthRecord.aspx", (HttpContext ctx, ApiStore store) => Shared(ctx, store, (owner, view) => Record(store, owner, view, ViewerLinks(view))));
            app.MapGet("/Mobile/Viewer/SharedChart.aspx", (HttpContext ctx, ApiStore store) => Shared(ctx, store, (owner, view) => Readings(store, owner, view)));
            app.MapGet("/Mobile/Viewer/SharedDocument.aspx", (HttpContext ctx, ApiStore store) => Shared(ctx, store, (owner, view) => Entries(store, owner, view, Documents, "filevault", "Documents")));
            app.MapGet("/Mobile/Viewer/SharedNote.aspx", (HttpContext ctx, ApiStore store) => Shared(ctx, store, (owner, view) => Entries(store, owner, view, Notes, "journal", "Notes")));
        }

        static async Task<IResult> WebAsync(HttpContext ctx, ApiStore store, Func<ApiUser, Task<IResult>> page)
        {
            return RoutesWeb.WebUser(ctx, store) is ApiUser user ? await page(user) : RoutesWeb.Denied();
        }

        static IResult NotFound()
        {
            return RoutesWeb.Page("Not found", "<p>The view was not found.</p>", 404);
        }

        /// <summary>Where the website sends a list with nothing on it: the blank page, with the asking page's name.</summary>
        static IResult Empty(HttpContext ctx)
        {
            var name = ctx.Query("PageName");
            return Results.Redirect("/Mobile/BlankWebView.aspx" + (name.Length > 0 ? "?PageName=" + Uri.EscapeDataString(name) : string.Empty));
        }

        static JsonObject OwnView(HttpContext ctx, ApiUser user)
        {
            var id = ctx.Query("FilterId").Length > 0 ? ctx.Query("FilterId") : ctx.Query("ViewId");
            return user.Views.FirstOrDefault(v => v.Str("id") == id);
        }

        #region Today

        /// <summary>The Today feed's cards: open or add a record, rate the day, the COVID-19 trackers, reminders.</summary>
        public static string TodayCards(ApiStore store, ApiUser user)
        {
            var html = new StringBuilder();
            foreach (var form in WebForms.All.Where(f => f.Type != "filevault" && f.Type != "journal"))
            {
                var type = form.Page.ToLowerInvariant();
                foreach (var record in user.List(form.Type))
                {
                    html.Append(Link($"/pwa/view/{type}/{record.Str("id")}", $"{form.Title}: {RecordTypes.Name(store, form.Type, record)}"));
                }
                html.Append(Link($"/pwa/add/{type}/new", $"Add {form.Title.ToLowerInvariant()}"));
            }
            html.Append("<p>How are you feeling today?</p>");
            for (var rating = 1; rating <= 5; rating++)
            {
                html.Append(Link($"/pwa/update/todayblock/overall-health/{rating}", $"Feeling {rating} of 5"));
            }
            html.Append(Link("/pwa/add/covid19/all/", "Track COVID-19 symptoms"));
            return html.Append(Link("/pwa/view/reminders/all/", "Set up reminders")).ToString();
        }

        #endregion

        #region Health record and filters

        static bool Shows(JsonObject view, int option)
        {
            var options = (view?["viewOptions"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
            return !options.Any(o => Sections.Any(s => s.Option == o.Int("type")) || o.Int("type") == Documents || o.Int("type") == Notes || o.Int("type") == Trackers) ||
                   options.Any(o => o.Int("type") == option && !o.Str("value").Equals("false", StringComparison.OrdinalIgnoreCase));
        }

        static DateTime? OptionDate(JsonObject view, int option)
        {
            var value = (view?["viewOptions"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(o => o.Int("type") == option)?.Str("value");
            return Api.ParseDate(value ?? string.Empty);
        }

        /// <summary>The app's view selector runs the page's setSelectedViewFunction(viewId) (the WebView posts it back).</summary>
        const string SelectView = "<form method=\"post\" action=\"\"></form><script>function setSelectedViewFunction(viewId) { }</script>";

        /// <summary>The PWA record: the user's own view (or one shared with them), else the default view of everything;
        /// the user's own, the default too, link to their filter page.</summary>
        static IResult HealthRecord(ApiStore store, ApiUser user, string viewId)
        {
            var views = string.Concat(user.Views.Select(v => Link($"/pwa/ion-select-change?ViewId={v.Str("id")}", "Show " + v.Str("viewName")))) + SelectView;
            if (viewId.Length == 0 || viewId == RoutesHealthRecord.DefaultViewId)
            {
                return Record(store, user, null, Link($"/pwa/healthrecord/filters?ViewId={RoutesHealthRecord.DefaultViewId}", "Filter this record") + views);
            }
            var (view, owner) = RoutesHealthRecord.FindView(store, user, viewId);
            return view == null ? NotFound() : Record(store, owner, view, owner == user ? Link($"/pwa/healthrecord/filters?ViewId={viewId}", "Filter this record") + views : SelectView);
        }

        static IResult Record(ApiStore store, ApiUser owner, JsonObject view, string links)
        {
            var html = new StringBuilder($"<h1>{RoutesWeb.Enc(view?.Str("viewName") ?? "Default View")}</h1>");
            var from = OptionDate(view, DateFrom);
            var to = OptionDate(view, DateTo);
            foreach (var (option, type, label) in Sections.Where(s => Shows(view, s.Option)))
            {
                var records = owner.List(type).Where(r => RecordTypes.InRange(RecordTypes.Get(type), r, from, to)).ToList();
                html.Append($"<h2>{label}</h2>").Append(records.Count == 0 ? "<p>None recorded.</p>" : string.Concat(records.Select(r => $"<p>{RoutesWeb.Enc(RecordTypes.Name(store, type, r))}</p>")));
            }
            return RoutesWeb.Page(view?.Str("viewName") ?? "Health record", html.Append(links).ToString());
        }

        /// <summary>The view a filter page is for: none (a new view) for the default view.</summary>
        static string FilteredViewId(HttpContext ctx)
        {
            return ctx.Query("ViewId") == RoutesHealthRecord.DefaultViewId ? string.Empty : ctx.Query("ViewId");
        }

        static IResult Filters(HttpContext ctx, ApiUser user, string error)
        {
            var viewId = FilteredViewId(ctx);
            var view = user.Views.FirstOrDefault(v => v.Str("id") == viewId);
            if (viewId.Length > 0 && view == null)
            {
                return NotFound();
            }
            var html = new StringBuilder(Error(error)).Append("<form method=\"post\" action=\"\">").Append(Field("viewName", "View name", view?.Str("viewName") ?? string.Empty));
            foreach (var (option, type, label) in Sections)
            {
                html.Append(Check("show" + option, label, view == null || Shows(view, option)));
            }
            html.Append(Field("fromDate", "From", OptionDate(view, DateFrom)?.ToString("yyyy-MM-dd") ?? string.Empty, "date"))
                .Append(Field("toDate", "To", OptionDate(view, DateTo)?.ToString("yyyy-MM-dd") ?? string.Empty, "date"));
            if (view != null)
            {
                html.Append(Check("saveAsNew", "Save as a new view", false));
            }
            return RoutesWeb.Page("Filters", html.Append("<input type=\"submit\" value=\"Apply\"></form>").ToString());
        }

        /// <summary>Stores the chosen sections and dates in the view, or in a new view by the given name,
        /// and sends the app back to the record of that view.</summary>
        static async Task<IResult> SaveFilters(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var posted = await ctx.Request.ReadFormAsync();
            var viewId = FilteredViewId(ctx);
            var view = user.Views.FirstOrDefault(v => v.Str("id") == viewId);
            if (viewId.Length > 0 && view == null)
            {
                return NotFound();
            }
            var name = posted["viewName"].ToString().Trim();
            if (name.Length == 0)
            {
                return Filters(ctx, user, "View name is required.");
            }
            var options = new JsonArray();
            foreach (var (option, type, label) in Sections.Where(s => posted["show" + s.Option].ToString().Length > 0))
            {
                options.Add(new JsonObject { ["type"] = option, ["value"] = "true" });
            }
            foreach (var (option, field) in new[] { (DateFrom, "fromDate"), (DateTo, "toDate") })
            {
                if (Api.ParseDate(posted[field].ToString()) is DateTime date)
                {
                    options.Add(new JsonObject { ["type"] = option, ["value"] = date.ToString("yyyy-MM-dd") });
                }
            }
            if (view == null || posted["saveAsNew"].ToString().Length > 0)
            {
                view = RoutesHealthRecord.NewView(store, user, new JsonObject { ["viewName"] = name, ["viewOptions"] = options });
            }
            else
            {
                view["viewName"] = name;
                view["viewOptions"] = options;
                RoutesHealthRecord.Link(store, view);
            }
            return Results.Redirect($"/health-record?ViewId={view.Str("id")}");
        }

        #endregion

        #region Circle of care

        static readonly string[] Permissions = { "healthRecordPermission", "trackerPermission", "chartPermission", "myHealthPermission", "profilePermission", "inboxPermission" };

        static IResult ContributorForm(JsonObject posted, string error)
        {
            var html = new StringBuilder(Error(error)).Append("<form method=\"post\" action=\"\">")
                .Append(Field("email", "E-mail or username", posted.Str("email"))).Append(Field("description", "Message", posted.Str("description")));
            foreach (var permission in Permissions)
            {
                html.Append(Check(permission, permission.Replace("Permission", string.Empty), posted.Bool(permission)));
            }
            return RoutesWeb.Page("Invite a carer", html.Append("</form>").ToString());
        }

        /// <summary>Invites the carer and sends the app to the manage-carers page (which it closes the form on).</summary>
        static async Task<IResult> AddContributor(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var form = await ctx.Request.ReadFormAsync();
            var posted = new JsonObject { ["email"] = form["email"].ToString().Trim(), ["description"] = form["description"].ToString() };
            var permissions = new JsonObject();
            foreach (var permission in Permissions)
            {
                permissions[permission] = form[permission].ToString().Length > 0;
                posted[permission] = permissions.Bool(permission);
            }
            if (posted.Str("email").Length == 0)
            {
                return ContributorForm(posted, "E-mail or username is required.");
            }
            return RoutesUsers.Invite(store, user, posted.Str("email"), permissions, posted.Str("description")) == null
                ? ContributorForm(posted, "No one with that e-mail or username can be invited.")
                : Results.Redirect("/Pages/ManageContributors.aspx");
        }

        /// <summary>My carers and the answer each gave to the invitation.</summary>
        static IResult Carers(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var links = store.Contributors.Where(c => !c.Deleted && c.OwnerUsername.Equals(user.Username, StringComparison.OrdinalIgnoreCase)).ToList();
            if (links.Count == 0)
            {
                return Empty(ctx);
            }
            var status = new Dictionary<int, string> { [1] = "Caring for you", [2] = "Invited", [3] = "Declined" };
            return RoutesWeb.Page("My carers", string.Concat(links.Select(c => $"<p>{RoutesWeb.Enc(c.ContributingUsername)}: {(status.TryGetValue(c.InvitationStatus, out var text) ? text : string.Empty)}</p>")));
        }

        static IResult SubAccountForm(JsonObject posted, string error)
        {
            var html = new StringBuilder(Error(error)).Append("<form method=\"post\" action=\"\">").Append(Field("username", "Username", posted.Str("username")))
                .Append(Field("firstName", "First name", posted.Str("firstName"))).Append(Field("lastName", "Last name", posted.Str("lastName")))
                .Append(Field("birthdate", "Date of birth", posted.Str("birthdate"), "date"));
            return RoutesWeb.Page("Add a sub-account", html.Append("<input type=\"submit\" value=\"Save\"></form>").ToString());
        }

        /// <summary>Creates the sub-account and sends the app to the managed accounts page (which it closes the form on).</summary>
        static async Task<IResult> AddSubAccount(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var form = await ctx.Request.ReadFormAsync();
            var posted = new JsonObject();
            foreach (var key in new[] { "username", "firstName", "lastName", "birthdate" })
            {
                posted[key] = form[key].ToString().Trim();
            }
            if (posted.Str("username").Length == 0)
            {
                return SubAccountForm(posted, "Username is required.");
            }
            return RoutesUsers.CreateSubAccount(store, user, posted) == null
                ? SubAccountForm(posted, "The username is already taken.")
                : Results.Redirect("/Pages/ManageSubAccounts.aspx");
        }

        #endregion

        #region Sharing

        static IResult ShareForm(JsonObject view, string error)
        {
            var shared = (view["sharedViewUsers"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(s => s.Str("email").Length > 0 ? s.Str("email") : s.Str("userName"));
            var html = new StringBuilder(Error(error)).Append($"<p>Shared with: {RoutesWeb.Enc(string.Join(", ", shared))}</p>")
                .Append("<script>function getInvitedPeople() { }</script><form method=\"post\" action=\"\">")
                .Append(Field("viewName", "View name", view.Str("viewName"))).Append(Field("emails", "Invite by e-mail (comma separated)", string.Empty))
                .Append(Field("message", "Message", view.Str("message")));
            return RoutesWeb.Page("Share", html.Append("</form>").ToString());
        }

        /// <summary>Renames the view and shares it with each e-mail given (people with an account see it under shared with me).</summary>
        static async Task<IResult> Share(HttpContext ctx, ApiStore store, ApiUser user)
        {
            if (OwnView(ctx, user) is not JsonObject view)
            {
                return NotFound();
            }
            var form = await ctx.Request.ReadFormAsync();
            var emails = form["emails"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (form["script"] == "getInvitedPeople")
            {
                return Results.Text(emails.Length.ToString(), "text/plain");
            }
            var name = form["viewName"].ToString().Trim();
            if (name.Length == 0)
            {
                return ShareForm(view, "View name is required.");
            }
            if (emails.Any(e => !e.Contains('@')))
            {
                return ShareForm(view, "Give e-mail addresses only.");
            }
            view["viewName"] = name;
            view["message"] = form["message"].ToString();
            var users = view["sharedViewUsers"] as JsonArray ?? new JsonArray();
            foreach (var email in emails.Where(e => !users.OfType<JsonObject>().Any(s => s.Str("email").Equals(e, StringComparison.OrdinalIgnoreCase))))
            {
                users.Add(new JsonObject { ["email"] = email });
            }
            view["sharedViewUsers"] = users;
            view["activeSharing"] = view.Bool("activeSharing") || emails.Length > 0;
            RoutesHealthRecord.Link(store, view);
            return Results.Text("success", "text/plain");
        }

        #endregion

        #region Viewer

        static IResult SharedList(HttpContext ctx, ApiStore store, ApiUser user)
        {
            var shared = store.Users.Where(u => u != user).SelectMany(u => u.Views.Where(v => RoutesHealthRecord.SharedWith(v, user)).Select(v => (Owner: u, View: v))).ToList();
            if (shared.Count == 0)
            {
                return Empty(ctx);
            }
            return RoutesWeb.Page("Shared with me", string.Concat(shared.Select(s => Link($"/Pages/Viewer/View.aspx?ViewId={s.View.Str("id")}&UserName={s.Owner.Username}", $"{s.View.Str("viewName")} ({s.Owner.Username})"))));
        }

        /// <summary>A viewer page of a view another user shares with the user.</summary>
        static IResult Shared(HttpContext ctx, ApiStore store, Func<ApiUser, JsonObject, IResult> page)
        {
            return ForUser(ctx, store, user =>
            {
                var (view, owner) = RoutesHealthRecord.FindView(store, user, ctx.Query("ViewId"));
                return view == null || owner == user ? NotFound() : page(owner, view);
            });
        }

        static string ViewerLinks(JsonObject view)
        {
            var id = view.Str("id");
            return Link($"/Pages/Viewer/ViewCharts.aspx?ViewId={id}", "Charts") + Link($"/Pages/Viewer/ViewDocuments.aspx?ViewId={id}", "Documents") + Link($"/Pages/Viewer/ViewNotes.aspx?ViewId={id}", "Notes");
        }

        static IResult Readings(ApiStore store, ApiUser owner, JsonObject view)
        {
            var readings = Shows(view, Trackers) ? owner.List(RoutesTrackers.Readings).Where(r => !r.Bool("draft")).OrderByDescending(r => r.Date("recordDate")).ToList() : new List<JsonObject>();
            var html = readings.Select(r => $"<p>{RoutesWeb.Enc(store.Item("trackers", r.Str("trackerId"))?.Str("name"))}: {RoutesWeb.Enc(r.Str("value"))} {RoutesWeb.Enc(r.Str("unit"))} ({r.Date("recordDate"):yyyy-MM-dd})</p>");
            return RoutesWeb.Page("Charts", readings.Count == 0 ? "<p>No readings shared.</p>" : string.Concat(html));
        }

        static IResult Entries(ApiStore store, ApiUser owner, JsonObject view, int option, string type, string title)
        {
            var records = Shows(view, option) ? owner.List(type) : new List<JsonObject>();
            var html = records.Select(r => $"<p>{RoutesWeb.Enc(r.Str("title"))}: {RoutesWeb.Enc(type == "journal" ? r.Str("notes") : r.Str("fileName"))}</p>");
            return RoutesWeb.Page(title, records.Count == 0 ? $"<p>No {title.ToLowerInvariant()} shared.</p>" : string.Concat(html));
        }

        #endregion
    }
}
