// Stands in for the app's back end: the health-record item routes shared by the 12 record types:
// GET /api/v1/{type}/userdata/customlist/paged/{page}/{size} (CustomDataType1 rows
// with the x-paging-* headers, filtered by keywords and each list's own filters) and
// DELETE /api/v1/{type}/userdata/{id}, the condition id/name list and the symptom and side-effect
// filters. The app creates records only in website forms, so the record's own writes are added:
// POST and PUT /api/v1/{type}/userdata (the User* model as JSON) and GET /api/v1/{type}/userdata/{id}.
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesRecords
    {
        public static void MapRecordRoutes(this WebApplication app)
        {
            foreach (var type in RecordTypes.All)
            {
                var group = app.MapGroup($"/api/v1/{type.Key}/userdata").Authed();
                group.MapGet("/customlist/paged/{page:int}/{size:int}", (HttpContext ctx, ApiStore store, int page, int size) => CustomList(ctx, store, type, page, size));
                group.MapDelete("/{id}", (HttpContext ctx, string id) => { ctx.Auth().User.List(type.Key).RemoveAll(r => r.Str("id") == id); return Results.Ok(); });
                group.MapGet("/{id}", (HttpContext ctx, string id) => ctx.Auth().User.List(type.Key).FirstOrDefault(r => r.Str("id") == id) is JsonObject r ? Results.Json(r, Api.Json) : Api.Error(101, "The record was not found."));
                group.MapPost(string.Empty, async (HttpContext ctx, ApiStore store) => Results.Json(RecordTypes.Save(store, ctx.Auth().User, type.Key, await Api.BodyObject(ctx.Request)), Api.Json));
                group.MapPut(string.Empty, async (HttpContext ctx, ApiStore store) => Results.Json(Api.Success(RecordTypes.Save(store, ctx.Auth().User, type.Key, await Api.BodyObject(ctx.Request)).Str("id")), Api.Json));
            }

            app.MapGroup("/api/v1/conditions/userdata").Authed().MapGet("/all/simplelist", (HttpContext ctx, ApiStore store) =>
                RecordTypes.Newest(ctx.Auth().User, RecordTypes.Get("conditions")).Select(r => new { id = r.Str("id"), text = RecordTypes.Name(store, "conditions", r) }).ToList());

            var symptoms = app.MapGroup("/api/v1/symptoms/userdata").Authed();
            symptoms.MapGet("/byconditionfilter", (HttpContext ctx) => Filtered(ctx, "symptoms", r => r.Str("userConditionId") == ctx.Query("userConditionId")));
            symptoms.MapGet("/otherbyfilter", (HttpContext ctx) => Filtered(ctx, "symptoms", r => r.Str("userConditionId").Length == 0));
            app.MapGroup("/api/v1/sideeffects/userdata").Authed().MapGet("/bymedicinefilter", (HttpContext ctx) => Filtered(ctx, "sideeffects", r => r.Str("userMedicineId") == ctx.Query("userMedicineId")));
        }

        static IResult CustomList(HttpContext ctx, ApiStore store, RecordType type, int page, int size)
        {
            var keywords = ctx.Query("keywords");
            var records = RecordTypes.Newest(ctx.Auth().User, type).Where(r => Matches(ctx, store, type, r));
            var rows = records.Select(r => RecordTypes.Row(store, type, r))
                              .Where(row => keywords.Length == 0 || new[] { "name", "shortDescription", "description" }.Any(k => row.Str(k).Contains(keywords, StringComparison.OrdinalIgnoreCase)));
            return Api.Paged(ctx, rows, page, size);
        }

        /// <summary>The list filters beyond keywords: appointmentDate (same day), importance (journal), relatedTo (medicines, symptoms), isCovid19 (symptoms).</summary>
        static bool Matches(HttpContext ctx, ApiStore store, RecordType type, JsonObject record)
        {
            if (Api.ParseDate(ctx.Query("appointmentDate")) is DateTime day && RecordTypes.DateOf(type, record)?.Date != day.Date)
            {
                return false;
            }
            var importance = Level(ctx.Query("importance"));
            if (importance > 0 && Level(record.Str("importance")) != importance)
            {
                return false;
            }
            var relatedTo = ctx.Query("relatedTo");
            var condition = record.Str("userConditionId").Length > 0;
            var allergy = record.Str("userAllergyId").Length > 0;
            if ((relatedTo == "Condition" && !condition) || (relatedTo == "Allergy" && !allergy) || (relatedTo == "Other" && (condition || allergy)))
            {
                return false;
            }
            if (ctx.Query("isCovid19").Equals("true", StringComparison.OrdinalIgnoreCase) &&
                store.Item("symptoms", record.Str("symptomId"))?.Bool("isCovid19") != true)
            {
                return false;
            }
            return true;
        }

        static int Level(string importance)
        {
            return Enum.TryParse<Importance>(importance, true, out var level) ? (int)level : 0;
        }

        enum Importance
        {
            None,
            Low,
            Medium,
            High
        }

        /// <summary>Stored records of a type matching a condition and the optional fromDate/toDate query.</summary>
        public static List<JsonObject> Filtered(HttpContext ctx, string key, Func<JsonObject, bool> match)
        {
            var type = RecordTypes.Get(key);
            var from = Api.ParseDate(ctx.Query("fromDate"));
            var to = Api.ParseDate(ctx.Query("toDate"));
            return RecordTypes.Newest(ctx.Auth().User, type).Where(r => match(r) && RecordTypes.InRange(type, r, from, to)).Select(r =>
            {
                // A record's events (its history) come with it; none are kept for a record added without them.
                var record = r.Clone();
                record["events"] ??= new JsonArray();
                return record;
            }).ToList();
        }
    }
}
