// Stands in for the app's back end: the utility routes under /api/v1/utility. The
// app reports each of its errors to sendfeedback, so the feedback is kept (and printed) as a debug
// log, readable at GET /api/v1/utility/feedback. apistatus reports the store's maintenance switch,
// which PUT /api/v1/utility/maintenance/on (or off) turns on or off while the app runs (the launcher's
// `maintenance on|off`). PUT /api/v1/utility/session/logout (or unlink) ends the session of the token's
// user: the next successful reply to that user carries x-logout (or x-unlinked-user), as the launcher's
// `session logout|unlink` asks.
namespace JalvoriaApi
{
    public static class RoutesUtility
    {
        public static void MapUtilityRoutes(this WebApplication app)
        {
            var group = app.MapGroup("/api/v1/utility");
            group.MapPut("/sendfeedback", async (HttpContext ctx, ApiStore store) =>
            {
                var feedback = await Api.BodyObject(ctx.Request);
                feedback["recordDate"] = DateTime.UtcNow;
                feedback["deviceId"] = ctx.Request.Headers["x-deviceid"].ToString();
                store.Feedback.Add(feedback);
                Api.Log("feedback: " + feedback.Str("message"));
                return Api.Success("Thank you for your feedback.");
            });
            group.MapGet("/feedback", (ApiStore store) => store.Feedback);
            group.MapGet("/ping", () => new { utcTime = DateTime.UtcNow });
            group.MapPut("/maintenance/{mode}", (ApiStore store, string mode) =>
            {
                store.MaintenanceMode = mode == "on";
                return Api.Success(store.MaintenanceMode ? "Maintenance is on." : "Maintenance is off.");
            });
            group.Authed().MapPut("/session/{mode}", (HttpContext ctx, ApiStore store, string mode) =>
            {
                store.SessionEnds[ctx.Auth().Caller.Username] = mode == "unlink" ? "x-unlinked-user" : "x-logout";
                return Api.Success(mode == "unlink" ? "The user is unlinked." : "The session is ended.");
            });
            group.MapGet("/apistatus", (ApiStore store) => new { maintenanceMode = store.MaintenanceMode, message = store.MaintenanceMode ? store.MaintenanceMessage : string.Empty });
        }
    }
}
