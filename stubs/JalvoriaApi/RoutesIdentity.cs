// Stands in for the app's back end: the identity routes. POST /token takes the
// form grant_type=password&username&password (username, e-mail or participant token) or
// grant_type=refresh_token&refresh_token, and answers a UserToken or a 401 OAuth error that
// RequestProvider maps to a login error code. GET /api/v1/users/websiteaccesstoken gives the
// website token (the WebViews' Pow cookie).
namespace JalvoriaApi
{
    public static class RoutesIdentity
    {
        public static void MapIdentityRoutes(this WebApplication app)
        {
            app.MapPost("/token", Token);
            app.MapGroup("/api/v1/users").Authed().MapGet("/websiteaccesstoken", WebsiteAccessToken);
        }

        static async Task<IResult> Token(HttpContext ctx, ApiStore store)
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
            string Field(string key) => form?[key].ToString().Trim() ?? string.Empty;
            var grant = Field("grant_type");
            if (grant == "refresh_token")
            {
                var refresh = Field("refresh_token");
                if (!store.RefreshTokens.Remove(refresh, out var username) || store.FindUser(username) == null)
                {
                    return Api.TokenError("invalid_grant", "The refresh token is unknown or was used already.");
                }
                return Results.Json(UserToken(store, store.FindUser(username)), Api.Json);
            }
            if (grant != "password")
            {
                return Api.TokenError("unsupported_grant_type", "grant_type must be password or refresh_token.", StatusCodes.Status400BadRequest);
            }

            var name = Field("username");
            if (name.Length == 0)
            {
                // The study login turns the participant token into a username first; a token that
                // names no participant leaves it empty.
                return Api.TokenError("invalid_study_id", "The study ID or participant token is not valid.");
            }
            var user = store.FindByStudyToken(name) ?? store.FindByEmail(name) ?? store.FindUser(name);
            if (user == null || user.IsSubAccount)
            {
                return Api.TokenError("invalid_username", "The username was not found.");
            }
            // The study login sends the study ID where a password would go.
            bool studyLogin = !string.IsNullOrEmpty(user.StudyId) && user.Password != Field("password");
            if (studyLogin && !user.StudyId.Equals(Field("password"), StringComparison.OrdinalIgnoreCase))
            {
                return Api.TokenError("invalid_study_id", "The study ID does not match the participant token.");
            }
            if (!studyLogin && user.Password != Field("password"))
            {
                return Api.TokenError("invalid_grant", "The username or password is incorrect.");
            }
            if (user.LockedOut)
            {
                return Api.TokenError("user_locked_out", "The account is locked.");
            }
            if (!user.Approved)
            {
                return Api.TokenError("user_not_approved", "The account has not been verified yet.");
            }
            if (!string.IsNullOrEmpty(user.StudyId))
            {
                var study = store.StudyOf(user);
                if (study == null)
                {
                    return Api.TokenError("invalid_study_id", "The participant token belongs to no current study.");
                }
                // One who never took part cannot join an ended study; one who did gets in, and the
                // app stops at its expiry date (appsettings' appExpiryDate).
                if (study.EndDate.HasValue && study.EndDate.Value < DateTime.UtcNow && !user.AppRegistered)
                {
                    return Api.TokenError("participation_ended", "The study has ended.");
                }
                var participants = store.Users.Count(u => u.StudyId == user.StudyId && u.AppRegistered);
                if (study.UserLimit > 0 && !user.AppRegistered && participants >= study.UserLimit)
                {
                    return Api.TokenError("study_users_limit_reached", "The study has all the participants it can take.");
                }
            }
            user.LastLogin = DateTime.UtcNow;
            return Results.Json(UserToken(store, user), Api.Json);
        }

        static object UserToken(ApiStore store, ApiUser user)
        {
            var tokens = store.IssueTokens(user);
            var study = store.StudyOf(user) ?? store.Study;
            return new Dictionary<string, object>
            {
                ["accessToken"] = tokens.Access,
                ["refreshToken"] = tokens.Refresh,
                ["expiryDate"] = tokens.Expiry,
                ["userId"] = user.Id,
                ["appId"] = study.AppId,
                ["appName"] = study.AppName,
                ["iosClientId"] = study.IosClientId,
                ["iosClientApiKey"] = study.IosClientApiKey,
                ["androidClientId"] = study.AndroidClientId,
                ["androidClientApiKey"] = study.AndroidClientApiKey,
                ["access_token"] = tokens.Access,
                ["token_type"] = "bearer",
                ["expires_in"] = (int)ApiStore.AccessTokenLifetime.TotalSeconds,
                ["refresh_token"] = tokens.Refresh
            };
        }

        static IResult WebsiteAccessToken(HttpContext ctx, ApiStore store)
        {
            var caller = ctx.Auth().Caller;
            var name = ctx.Query("username");
            var user = name.Length == 0 ? caller : store.FindUser(name);
            if (!store.MayActFor(caller, user))
            {
                return Api.TokenError("access_denied", $"The signed-in user may not act for {name}.", StatusCodes.Status403Forbidden);
            }
            var token = ApiStore.NewSecret();
            store.WebsiteTokens[token] = user.Username;
            return Results.Json(new { accressToken = token }, Api.Json);
        }
    }
}
