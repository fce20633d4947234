// Stands in for the app's back end: the settings routes under /api/v1/settings: the
// study app's settings (name, footer, burger and more menus, custom links, tracker options, expiry
// date), the init settings (theme) and the partner home page, all from seed.json. The study's name
// and description come from the caller's study, and so does the expiry date when it has an end date.
namespace JalvoriaApi
{
    public static class RoutesSettings
    {
        public static void MapSettingsRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/settings");
            group.MapGet("/appinitsettings", (ApiStore store) => store.AppInitSettings);
            var authed = group.Authed();
            authed.MapGet("/appsettings", (HttpContext ctx, ApiStore store) =>
            {
                var settings = store.AppSettings.Clone();
                var study = store.StudyOf(ctx.Auth().Caller) ?? store.Study;
                settings["basicAppInfo"] = new System.Text.Json.Nodes.JsonObject { ["name"] = study.Name, ["description"] = study.Description };
                if (study.EndDate is DateTime end)
                {
                    settings["appExpiryDate"] = Api.IsoDate(end);
                }
                return settings;
            });
            authed.MapGet("/partner-homepage", (ApiStore store) => store.PartnerHomepage);
        }
    }
}
