// Stands in for the app's back end: builds and starts the web application on a loopback port, with
// the pipeline every route shares: one request at a time, the bearer token resolved to a user and
// the x-subaccountusername / x-contributorusername headers to the user the call is about, the
// x-maintenance-mode header, the header that ends a user's session (ApiStore.SessionEnds), the
// escaping of "ErrorDescription" in successful answers (the client takes any body holding that text
// for an error), and the store written to its file after each request.
using System.Text;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace JalvoriaApi
{
    public static class JalvoriaApiServer
    {
        const string SessionKey = "jalvoria.session";
        const string DeniedKey = "jalvoria.denied";

        /// <summary>The store of the server started last (tests: check what was stored, switch maintenance on).</summary>
        public static ApiStore Store { get; private set; }

        /// <summary>The address of the server started last, e.g. http://127.0.0.1:5123.</summary>
        public static string BaseAddress { get; private set; }

        public static string DefaultSeedPath => Path.Combine(AppContext.BaseDirectory, "seed.json");

        /// <summary>
        /// Starts the back end on 127.0.0.1:port (0 = a free port) with a store seeded from
        /// seedPath (default: seed.json beside the assembly), or kept in storePath when given. The
        /// store is also in app.Services (ApiStore); the bound address in BaseAddress and app.Urls.
        /// </summary>
        public static async Task<WebApplication> StartAsync(int port = 0, string seedPath = null, string storePath = null)
        {
            var store = new ApiStore(seedPath ?? DefaultSeedPath, storePath);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ApplicationName = typeof(JalvoriaApiServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Services.AddSingleton(store);
            builder.Services.ConfigureHttpJsonOptions(o => Api.Configure(o.SerializerOptions));

            var app = builder.Build();
            app.Use((ctx, next) => Pipeline(ctx, next, store));
            app.MapIdentityRoutes();
            app.MapUsersRoutes();
            app.MapSettingsRoutes();
            app.MapUtilityRoutes();
            app.MapNotificationRoutes();
            app.MapRecordRoutes();
            app.MapHealthRecordRoutes();
            app.MapTrackerRoutes();
            app.MapLabTestRoutes();
            app.MapDeviceRoutes();
            app.MapMyHealthRoutes();
            app.MapMyChartsRoutes();
            app.MapWebRoutes();
            app.MapWebProfileRoutes();
            app.MapWebTrackerRoutes();
            app.MapWebLabRoutes();

            await app.StartAsync();
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            Store = store;
            BaseAddress = addresses?.Addresses.FirstOrDefault() ?? app.Urls.FirstOrDefault();
            return app;
        }

        public static ApiStore StoreOf(WebApplication app)
        {
            return app.Services.GetRequiredService<ApiStore>();
        }

        #region Pipeline

        static async Task Pipeline(HttpContext ctx, RequestDelegate next, ApiStore store)
        {
            await store.Gate.WaitAsync();
            try
            {
                var path = ctx.Request.Path.Value ?? string.Empty;
                var isStatus = path.StartsWith("/api/v1/utility/", StringComparison.OrdinalIgnoreCase);
                ctx.Response.Headers["x-maintenance-mode"] = store.MaintenanceMode && !isStatus ? "true" : "false";
                ResolveSession(ctx, store);
                var caller = ctx.Auth()?.Caller?.Username ?? string.Empty;
                store.SessionEnds.TryGetValue(caller, out var sessionEnd);

                var original = ctx.Response.Body;
                using var buffer = new MemoryStream();
                ctx.Response.Body = buffer;
                try
                {
                    await next(ctx);
                }
                finally
                {
                    ctx.Response.Body = original;
                }
                if (sessionEnd != null && ctx.Response.StatusCode < 300)
                {
                    ctx.Response.Headers[sessionEnd] = "true";
                    store.SessionEnds.Remove(caller);
                }
                store.Save();
                var bytes = buffer.ToArray();
                if (ctx.Response.StatusCode < 300 && bytes.Length > 0)
                {
                    var text = Encoding.UTF8.GetString(bytes);
                    if (text.Contains("ErrorDescription", StringComparison.Ordinal))
                    {
                        bytes = Encoding.UTF8.GetBytes(text.Replace("ErrorDescription", "Error\\u0044escription", StringComparison.Ordinal));
                    }
                }
                if (bytes.Length > 0)
                {
                    ctx.Response.ContentLength = bytes.Length;
                    await original.WriteAsync(bytes);
                }
            }
            finally
            {
                store.Gate.Release();
            }
        }

        static void ResolveSession(HttpContext ctx, ApiStore store)
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            var caller = store.UserForAccessToken(header.Substring(7).Trim());
            if (caller == null)
            {
                return;
            }
            var user = caller;
            var named = ctx.Request.Headers["x-subaccountusername"].ToString();
            if (string.IsNullOrWhiteSpace(named))
            {
                named = ctx.Request.Headers["x-contributorusername"].ToString();
            }
            if (!string.IsNullOrWhiteSpace(named))
            {
                user = store.FindUser(named);
                if (!store.MayActFor(caller, user))
                {
                    ctx.Items[DeniedKey] = named;
                    return;
                }
            }
            ctx.Items[SessionKey] = new Session { Caller = caller, User = user };
        }

        /// <summary>The session of a route behind Authed(); null on routes that need no token.</summary>
        public static Session Auth(this HttpContext ctx)
        {
            return ctx.Items[SessionKey] as Session;
        }

        /// <summary>A sub-group whose routes need a valid bearer token: 401 without one, 403 when the named user is not the caller's to act for.</summary>
        public static RouteGroupBuilder Authed(this RouteGroupBuilder group)
        {
            var authed = group.MapGroup(string.Empty);
            authed.AddEndpointFilter(async (context, next) =>
            {
                var ctx = context.HttpContext;
                if (ctx.Items[DeniedKey] is string named)
                {
                    return Api.TokenError("access_denied", $"The signed-in user may not act for {named}.", StatusCodes.Status403Forbidden);
                }
                if (ctx.Auth() == null)
                {
                    return Api.TokenError("invalid_token", "The access token is missing, unknown or expired.");
                }
                return await next(context);
            });
            return authed;
        }

        #endregion
    }
}
