// Stands in for the app's website: the pages the app opens in CustomWebView. The add/edit
// forms of the health-record types (/Mobile/HealthRecord/Add{Page}.aspx[?{Page}Id=]) are one plain
// HTML form each, built from the fields described in WebForms.All, filled from the stored record the
// address names; posting them (the app's submitWebViewForm()) stores into the same user data the REST
// routes read and answers "success", or the form again with the first field's error. The cookies the
// app sets (CustomWebView.SetAuthCookies) say whose data it is: Pow (the website token) or Token (the
// API token) with SubAccountUsername / ContributorUsername, as the REST headers do. The basics form
// (Basics.aspx) edits the user's own details the same way. The pages that only show something (the
// cookie loader, terms, privacy and the study's consent, the study's about and contact pages, the
// help site's page, the Today feed) show it from the store.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    /// <summary>A form field: its record key, label, kind (text, date, time, area, check, number, pick, file),
    /// the master-data list a pick chooses from, and whether it (or its Or field) must be filled.</summary>
    public sealed record WebField(string Name, string Label, string Kind = "text", string Catalogue = null, bool Required = false, string Or = null);

    public sealed record WebForm(string Page, string Type, string Title, params WebField[] Fields);

    public static class WebForms
    {
        static WebField Notes => new WebField("notes", "Notes", "area");
        static WebField OnGoing => new WebField("isOnGoing", "Ongoing", "check");
        static WebField Reminder => new WebField("reminderTime", "Reminder time", "time");

        public static readonly WebForm[] All =
        {
            new WebForm("Allergy", "allergies", "Allergy", new WebField("allergyName", "Allergy name", Required: true, Or: "allergyId"), new WebField("allergyId", "Allergy", "pick", "allergies"),
                new WebField("startDate", "Start date", "date"), new WebField("allergicReaction", "Reaction"), OnGoing, Notes),
            new WebForm("Appointment", "appointments", "Appointment", new WebField("title", "Title", Required: true), new WebField("appointmentDate", "Date", "date", Required: true),
                new WebField("clinicName", "Clinic"), new WebField("specialistName", "Specialist"), new WebField("thingsToTake", "Things to take"), Reminder, Notes),
            new WebForm("Condition", "conditions", "Condition", new WebField("conditionName", "Condition name", Required: true, Or: "conditionId"), new WebField("conditionId", "Condition", "pick", "conditions"),
                new WebField("startDate", "Start date", "date"), OnGoing, Notes),
            new WebForm("Symptom", "symptoms", "Symptom", new WebField("symptomName", "Symptom name", Required: true, Or: "symptomId"), new WebField("symptomId", "Symptom", "pick", "symptoms"),
                new WebField("startDate", "Start date", "date"), OnGoing, Notes),
            new WebForm("Medicine", "medicines", "Medicine", new WebField("medicineName", "Medicine name", Required: true, Or: "medicineId"), new WebField("medicineId", "Medicine", "pick", "medicines"),
                new WebField("startDate", "Start date", "date"), new WebField("nextRefillDate", "Next refill", "date"), OnGoing, Reminder, Notes),
            new WebForm("SideEffect", "sideeffects", "Side effect", new WebField("sideEffectName", "Side effect name", Required: true, Or: "sideEffectId"), new WebField("sideEffectId", "Side effect", "pick", "sideEffects"),
                new WebField("startDate", "Start date", "date"), new WebField("reaction", "Reaction"), OnGoing, Notes),
            new WebForm("Immunisation", "immunisations", "Immunisation", new WebField("immunisationName", "Immunisation name", Required: true, Or: "immunisationId"), new WebField("immunisationId", "Immunisation", "pick", "immunisations"),
                new WebField("immunisationDate", "Date", "date", Required: true), new WebField("nextDueDate", "Next due", "date"), new WebField("clinicName", "Clinic"), Reminder, Notes),
            new WebForm("Procedure", "procedures", "Procedure", new WebField("procedureName", "Procedure name", Required: true, Or: "procedureId"), new WebField("procedureId", "Procedure", "pick", "procedures"),
                new WebField("procedureDate", "Date", "date", Required: true), new WebField("clinicName", "Clinic"), new WebField("specialistName", "Specialist"), new WebField("isMajorEvent", "Major event", "check"), Reminder, Notes),
            new WebForm("Observation", "observations", "Observation", new WebField("title", "Title", Required: true), new WebField("startDate", "Date", "date"),
                new WebField("description", "Description"), OnGoing, Notes),
            new WebForm("FamilyHistory", "familyhistory", "Family history", new WebField("relationshipId", "Relationship", "pick", "familyRelationships", Required: true),
                new WebField("conditionName", "Condition name", Required: true, Or: "conditionId"), new WebField("conditionId", "Condition", "pick", "conditions"), new WebField("age", "Age", "number"), Notes),
            new WebForm("FileVault", "filevault", "Document", new WebField("title", "Title", Required: true), new WebField("recordDate", "Date", "date"), new WebField("file", "File", "file"), Notes),
            new WebForm("Journal", "journal", "Journal entry", new WebField("title", "Title", Required: true), new WebField("recordDate", "Date", "date"), new WebField("notes", "Entry", "area", Required: true))
        };

        /// <summary>The personal basics (/Mobile/HealthRecord/Basics.aspx): the user's own details, kept in the user's Profile.</summary>
        public static readonly WebForm Basics = new WebForm("Basics", "profile", "Basics", new WebField("firstName", "First name", Required: true), new WebField("lastName", "Last name"),
            new WebField("dateOfBirth", "Date of birth", "date"), new WebField("gender", "Gender"), new WebField("bloodGroup", "Blood group"), new WebField("isDonor", "Organ donor", "check"),
            new WebField("contactNo", "Contact number"), new WebField("height", "Height", "number"), new WebField("weight", "Weight", "number"));
    }

    public static class RoutesWeb
    {
        public static void MapWebRoutes(this WebApplication app)
        {
            foreach (var form in WebForms.All)
            {
                var path = $"/Mobile/HealthRecord/Add{form.Page}.aspx";
                app.MapGet(path, (HttpContext ctx, ApiStore store) => Show(ctx, store, form));
                app.MapPost(path, (HttpContext ctx, ApiStore store) => Post(ctx, store, form));
            }
            app.MapGet("/Mobile/HealthRecord/Basics.aspx", (HttpContext ctx, ApiStore store) => Show(ctx, store, WebForms.Basics));
            app.MapPost("/Mobile/HealthRecord/Basics.aspx", (HttpContext ctx, ApiStore store) => Post(ctx, store, WebForms.Basics));
            app.MapGet("/Mobile/BlankWebView.aspx", () => Page("Jalvoria", string.Empty));
            app.MapGet("/Mobile/TandC.aspx", (ApiStore store) => Consent(store, "/TandC.aspx"));
            app.MapGet("/Mobile/PrivacyPolicy.aspx", (ApiStore store) => Consent(store, "/PrivacyPolicy.aspx"));
            app.MapGet("/Mobile/Consent/StudyParticipation.aspx", (ApiStore store) => Consent(store, "/Mobile/Consent/StudyParticipation.aspx"));
            app.MapGet("/Mobile/Study/About.aspx", (HttpContext ctx, ApiStore store) => StudyPage(ctx, store, s => Page(s.Name, $"<h1>{Enc(s.Name)}</h1><p>{Enc(s.Description)}</p>")));
            app.MapGet("/Mobile/Study/Contact.aspx", (HttpContext ctx, ApiStore store) => StudyPage(ctx, store, s => Page("Contact the study team", $"<h1>{Enc(s.Name)}</h1><p>{Enc(s.Contact)}</p>")));
            app.MapGet("/", (HttpContext ctx, ApiStore store) => StudyPage(ctx, store, s => Help(store, s)));
            app.MapGet("/today", (HttpContext ctx, ApiStore store) => WebUser(ctx, store) is ApiUser user ? Today(store, user) : Denied());
            app.MapWebCareRoutes();
        }

        /// <summary>The user the page is for: the website token's, else the API token's caller or the
        /// sub-account / contributed-to user it names, when the caller may act for them.</summary>
        internal static ApiUser WebUser(HttpContext ctx, ApiStore store)
        {
            var cookies = ctx.Request.Cookies;
            if (store.WebsiteTokens.TryGetValue(cookies["Pow"] ?? string.Empty, out var name))
            {
                return store.FindUser(name);
            }
            var caller = store.UserForAccessToken(cookies["Token"]);
            var named = new[] { cookies["SubAccountUsername"], cookies["ContributorUsername"] }.FirstOrDefault(n => !string.IsNullOrWhiteSpace(n));
            var user = named == null ? caller : store.FindUser(named);
            return store.MayActFor(caller, user) ? user : null;
        }

        #region Record forms

        static IResult Show(HttpContext ctx, ApiStore store, WebForm form)
        {
            if (WebUser(ctx, store) is not ApiUser user)
            {
                return Denied();
            }
            var id = ctx.Query(form.Page + "Id");
            var record = form == WebForms.Basics ? user.Profile : id.Length == 0 ? new JsonObject() : user.List(form.Type).FirstOrDefault(r => r.Str("id") == id);
            return record == null ? Page(form.Title, "<p>The record was not found.</p>", 404) : Form(store, form, record, string.Empty);
        }

        static async Task<IResult> Post(HttpContext ctx, ApiStore store, WebForm form)
        {
            if (WebUser(ctx, store) is not ApiUser user)
            {
                return Denied();
            }
            var posted = await ctx.Request.ReadFormAsync();
            var id = ctx.Query(form.Page + "Id");
            if (id.Length > 0 && !user.List(form.Type).Any(r => r.Str("id") == id))
            {
                return Page(form.Title, "<p>The record was not found.</p>", 404);
            }
            var record = new JsonObject { ["id"] = id };
            foreach (var field in form.Fields)
            {
                var value = posted[field.Name].ToString().Trim();
                switch (field.Kind)
                {
                    case "check":
                        record[field.Name] = value.Length > 0;
                        break;
                    case "number":
                        record[field.Name] = double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number) ? number : 0;
                        break;
                    case "file":
                        if (posted.Files.GetFile(field.Name) is IFormFile file && file.Length > 0)
                        {
                            using var bytes = new MemoryStream();
                            await file.CopyToAsync(bytes);
                            var fileId = Api.NewId();
                            store.Files[fileId] = bytes.ToArray();
                            record["fileName"] = Path.GetFileName(file.FileName);
                            record["fileUrl"] = "/api/v1/trackers/files/" + fileId;
                        }
                        break;
                    default:
                        record[field.Name] = value;
                        break;
                }
            }
            var missing = form.Fields.FirstOrDefault(f => f.Required && record.Str(f.Name).Length == 0 && (f.Or == null || record.Str(f.Or).Length == 0));
            if (missing != null)
            {
                return Form(store, form, record, $"{missing.Label} is required.");
            }
            if (form == WebForms.Basics)
            {
                foreach (var field in form.Fields)
                {
                    user.Profile[field.Name] = field.Kind != "date" ? record[field.Name]?.DeepClone() : Api.ParseDate(record.Str(field.Name)) is DateTime date ? Api.IsoDate(date) : null;
                }
                return Results.Text("success", "text/plain");
            }
            RoutesWebPhone.SetReminder(user, form, RecordTypes.Save(store, user, form.Type, record));
            return Results.Text("success", "text/plain");
        }

        static IResult Form(ApiStore store, WebForm form, JsonObject record, string error)
        {
            var html = new StringBuilder(Error(error)).Append("<form method=\"post\" action=\"\">");
            foreach (var field in form.Fields)
            {
                var value = field.Kind == "date" ? record.Date(field.Name)?.ToString("yyyy-MM-dd") ?? string.Empty : record.Str(field.Name);
                html.Append(field.Kind switch
                {
                    "area" => Area(field.Name, field.Label, value),
                    "check" => Check(field.Name, field.Label, record.Bool(field.Name)),
                    "pick" => Choice(field.Name, field.Label, value, store.List(field.Catalogue).Select(item => (item.Str("id"), item.Str("name")))),
                    _ => Field(field.Name, field.Label, value, field.Kind),
                });
            }
            return Page(form.Title, html.Append("</form>").ToString());
        }

        #endregion

        #region Pages that show

        /// <summary>Terms and privacy: the consent whose page it is, else the website's own consent.</summary>
        static IResult Consent(ApiStore store, string path)
        {
            var consent = store.Consents.FirstOrDefault(c => c.Str("consentUrl").EndsWith(path, StringComparison.OrdinalIgnoreCase)) ?? store.Consents.FirstOrDefault(c => c.Bool("isJalvoriaConsent"));
            return consent == null ? Page(path, "<p>Not found.</p>", 404) : Page(consent.Str("title"), $"<h1>{Enc(consent.Str("title"))}</h1><p>{Enc(consent.Str("description"))}</p>");
        }

        /// <summary>A page of the study of the page's user (a participant's own study), else of the current study.</summary>
        static IResult StudyPage(HttpContext ctx, ApiStore store, Func<Study, IResult> page)
        {
            return page(store.StudyOf(WebUser(ctx, store)) ?? store.Study);
        }

        /// <summary>The help site's page (GlobalSetting.HelpWebsiteUrl): whom to ask, and the app settings' custom links.</summary>
        static IResult Help(ApiStore store, Study study)
        {
            var links = (store.AppSettings["customLinks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(l => Link(l.Str("url"), l.Str("text")));
            return Page("Help", $"<h1>Help with {Enc(study.AppName)}</h1><p>Questions about {Enc(study.Name)}? {Enc(study.Contact)}</p>" + string.Concat(links));
        }

        /// <summary>The Today feed: the user's records of every type, newest first.</summary>
        static IResult Today(ApiStore store, ApiUser user)
        {
            var entries = RecordTypes.All.SelectMany(t => user.List(t.Key).Where(r => !r.Bool("disabled")).Select(r => RecordTypes.TimelineEntry(store, t, r)))
                                         .OrderByDescending(e => e.Date("recordDate")).Take(20);
            return Page("Today", string.Concat(entries.Select(e => $"<p>{Enc(e.Str("title"))} {Enc(e.Str("subTitle"))}</p>")) + RoutesWebCare.TodayCards(store, user));
        }

        #endregion

        /// <summary>A page for the signed-in user; the sign-in page for anyone else.</summary>
        internal static IResult ForUser(HttpContext ctx, ApiStore store, Func<ApiUser, IResult> page)
        {
            return WebUser(ctx, store) is ApiUser user ? page(user) : Denied();
        }

        internal static string Field(string name, string label, string value, string kind = "text")
        {
            return $"<label for=\"{name}\">{Enc(label)}</label><input type=\"{kind}\" id=\"{name}\" name=\"{name}\" value=\"{Enc(value)}\">";
        }

        internal static string Area(string name, string label, string value)
        {
            return $"<label for=\"{name}\">{Enc(label)}</label><textarea id=\"{name}\" name=\"{name}\">{Enc(value)}</textarea>";
        }

        internal static string Check(string name, string label, bool on)
        {
            return $"<label for=\"{name}\">{Enc(label)}</label><input type=\"checkbox\" id=\"{name}\" name=\"{name}\" value=\"true\"{(on ? " checked" : string.Empty)}>";
        }

        /// <summary>A labelled choice: an empty option, then the options (id, text), the value's selected.</summary>
        internal static string Choice(string name, string label, string value, IEnumerable<(string Id, string Text)> options)
        {
            return $"<label for=\"{name}\">{Enc(label)}</label><select id=\"{name}\" name=\"{name}\"><option value=\"\"></option>"
                + string.Concat(options.Select(o => $"<option value=\"{Enc(o.Id)}\"{(o.Id == value ? " selected" : string.Empty)}>{Enc(o.Text)}</option>")) + "</select>";
        }

        /// <summary>The error a form is shown again with, above it; nothing when there is none.</summary>
        internal static string Error(string error)
        {
            return string.IsNullOrEmpty(error) ? string.Empty : $"<p class=\"error\">{Enc(error)}</p>";
        }

        internal static string Link(string href, string text)
        {
            return $"<p><a href=\"{Enc(href)}\">{Enc(text)}</a></p>";
        }

        internal static IResult Denied()
        {
            return Page("Sign in", "<p>Please sign in to the app again.</p>", 401);
        }

        internal static IResult Page(string title, string body, int status = 200)
        {
            return Results.Content($"<!DOCTYPE html><html><head><title>{Enc(title)}</title></head><body>{body}</body></html>", "text/html; charset=utf-8", Encoding.UTF8, status);
        }

        internal static string Enc(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
