// Stands in for the app's back end: the health-panel routes under /api/v1/healthPanel:
// the panels of seed.json in each user's order and visibility, which the user changes with
// UserHealthPanelSetting records (5 = sort order, 6 = show/hide).
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesMyHealth
    {
        public static void MapMyHealthRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/healthPanel").Authed();
            group.MapGet("/all", (HttpContext ctx, ApiStore store) => store.List("healthPanels").Select(p => ForUser(ctx.Auth().User, p)).OrderBy(p => p.Int("sortOrder")).ToList());
            group.MapGet("/{healthPanelId}", (HttpContext ctx, ApiStore store, string healthPanelId) =>
                store.Item("healthPanels", healthPanelId) is JsonObject panel ? Results.Json(ForUser(ctx.Auth().User, panel), Api.Json) : Api.Error(101, "The health panel was not found."));
            group.MapPut("/userdata/setting", async (HttpContext ctx) =>
            {
                var user = ctx.Auth().User;
                foreach (var setting in await Api.BodyList(ctx.Request))
                {
                    user.PanelSettings.RemoveAll(s => s.Str("healthPanelId") == setting.Str("healthPanelId") && s.Int("setting") == setting.Int("setting"));
                    user.PanelSettings.Add(setting);
                }
                return Results.Json(Api.Success(), Api.Json);
            });
        }

        internal static JsonObject ForUser(ApiUser user, JsonObject panel)
        {
            var copy = panel.Clone();
            foreach (var setting in user.PanelSettings.Where(s => s.Str("healthPanelId").Equals(panel.Str("id"), StringComparison.OrdinalIgnoreCase)))
            {
                if (setting.Int("setting") == 5 && int.TryParse(setting.Str("value"), out var order))
                {
                    copy["sortOrder"] = order;
                }
                else if (setting.Int("setting") == 6)
                {
                    copy["active"] = setting.Str("value").Equals("true", StringComparison.OrdinalIgnoreCase) || setting.Str("value") == "1";
                }
            }
            return copy;
        }
    }
}
