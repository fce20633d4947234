// Stands in for the app's back end: the lab-test routes under /api/v1/labtests: the
// lab-test catalogue of seed.json by category, searched and paged, with the tests each user has
// switched on (EnabledByUser) and their count. Results are health records of type "labtests"
// (POST /api/v1/labtests/userdata, see RoutesRecords).
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesLabTests
    {
        public static void MapLabTestRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/labtests").Authed();
            group.MapGet("/categories/all", (ApiStore store) => store.List("labTestCategories"));
            group.MapGet("/bycategory/{categoryId}", (HttpContext ctx, ApiStore store, string categoryId) => Tests(ctx, store, categoryId));
            group.MapPut("/userdata/status", async (HttpContext ctx, ApiStore store) =>
            {
                await Api.Body(ctx.Request);
                var id = ctx.Query("labTestId");
                if (store.Item("labTests", id) == null)
                {
                    return Api.Error(101, "The lab test was not found.");
                }
                var enabled = ctx.Auth().User.EnabledLabTests;
                if (ctx.Query("active").Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    enabled.Add(id);
                }
                else
                {
                    enabled.Remove(id);
                }
                return Results.Json(Api.Success(id), Api.Json);
            });
            group.MapGet("/search", (HttpContext ctx, ApiStore store) => Tests(ctx, store, ctx.Query("trackerCategoryId")));
            group.MapGet("/search/paged/{page:int}/{size:int}", (HttpContext ctx, ApiStore store, int page, int size) => Api.Paged(ctx, Tests(ctx, store, ctx.Query("labTestCategoryId")), page, size));
            group.MapGet("/active-lab-tests-count", (HttpContext ctx, ApiStore store) => new { count = store.List("labTests").Count(t => ctx.Auth().User.EnabledLabTests.Contains(t.Str("id"))) });
            group.MapGet("/{labTestId}", (HttpContext ctx, ApiStore store, string labTestId) =>
                store.Item("labTests", labTestId) is JsonObject test ? Results.Json(WithUser(ctx, store, test), Api.Json) : Api.Error(101, "The lab test was not found."));
        }

        /// <summary>The tests of a category (all when empty) matching the keywords query.</summary>
        static List<JsonObject> Tests(HttpContext ctx, ApiStore store, string categoryId)
        {
            var keywords = ctx.Query("keywords");
            return store.List("labTests")
                        .Where(t => categoryId.Length == 0 || t.Str("categoryId") == categoryId)
                        .Where(t => keywords.Length == 0 || t.Str("name").Contains(keywords, StringComparison.OrdinalIgnoreCase) ||
                                    t.Str("fullName").Contains(keywords, StringComparison.OrdinalIgnoreCase))
                        .Select(t => WithUser(ctx, store, t)).ToList();
        }

        static JsonObject WithUser(HttpContext ctx, ApiStore store, JsonObject test)
        {
            var copy = test.Clone();
            copy["enabledByUser"] = ctx.Auth().User.EnabledLabTests.Contains(test.Str("id"));
            copy["customFields"] = new JsonObject { ["category"] = store.Item("labTestCategories", test.Str("categoryId"))?.Clone() };
            return copy;
        }
    }
}
