/*
 * Obtains, refreshes and stores login tokens against the identity endpoint, and fetches a separate
 * website access token; all of these are kept in Settings. Authorise returns a token without
 * storing it, SetTokenAsSettings saves one, and RefreshToken renews the stored token once it has
 * expired. GetWebsiteAccessToken reuses a cached website token until its locally set expiry. A
 * failed refresh or website-token request calls Logout, which resets all user settings.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Token;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Identity
{
    public class IdentityService : BaseService, IIdentityService
    {
        private readonly IRequestProvider _requestProvider;

        public IdentityService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<UserToken> Authorise(string username, string password)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.IdentityEndpointBase + "/token";
            string uriString = builderCreated.ToString();

            // The password grant is sent as a form-style body, not a query string. Username and
            // password are trimmed and encoded, so a password with leading or trailing spaces is
            // sent without them.
            string uriQueryStringBuilder = $"grant_type=password&username={WebUtility.UrlEncode(username.Trim())}&password={WebUtility.UrlEncode(password.Trim())}";

            // This request is sent without the bearer token, since it is the one that produces a
            // token.
            var result = await _requestProvider.PostAsync<UserToken>(uriString, uriQueryStringBuilder, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            if (!HasError)
            {
                return result;
            }

            // The method returns null on any error, so callers can test either the result or
            // HasError.
            return null;
        }

        public async Task RefreshToken()
        {
            // Returns early while the token is still valid or no refresh token is stored; for
            // example, expiry 10:00 UTC and now 09:59 means no request.
            if (Settings.AuthTokenExpiry > System.DateTime.UtcNow || string.IsNullOrWhiteSpace(Settings.AuthRefreshToken))
                return;

            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);

            builderCreated.Path = GlobalSetting.Instance.IdentityEndpointBase + "/token";
            string uriString = builderCreated.ToString();

            string uriQueryStringBuilder = $"grant_type=refresh_token&refresh_token={WebUtility.UrlEncode(Settings.AuthRefreshToken)}";

            var result = await _requestProvider.PostAsync<UserToken>(uriString, uriQueryStringBuilder, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            if (!HasError)
            {
                SetTokenAsSettings(result);
            }
            else
            {
                Logout();
            }
        }

        public async Task GetWebsiteAccessToken()
        {
            // Both conditions must hold to skip the request, so an unexpired expiry with a blank
            // token still fetches a new one.
            if (Settings.WebsiteAuthTokenExpiry > System.DateTime.UtcNow && !string.IsNullOrWhiteSpace(Settings.WebsiteAuthAccessToken))
                return;


            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.UserEndpointBase + $"/websiteaccesstoken";

            // SubUsername is used whenever it is not the empty string; otherwise ParentUsername is
            // sent.
            if (Settings.SubUsername != string.Empty)
                builderCreated.Query = $"username={WebUtility.UrlEncode(Settings.SubUsername.Trim())}";
            else
                builderCreated.Query = $"username={WebUtility.UrlEncode(Settings.ParentUsername.Trim())}";

            string uriString = builderCreated.ToString();


            var result = await _requestProvider.GetAsync<Token>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            if (!HasError)
            {
                SetWebsiteTokenAsSettings(result.AccressToken);
            }
            else
            {
                // Any failure here clears all user settings, including the main login tokens.
                Logout();
            }
        }

        public void SetTokenAsSettings(UserToken token)
        {
            Settings.AuthAccessToken = token.AccessToken;
            Settings.AuthRefreshToken = token.RefreshToken;
            Settings.AuthTokenExpiry = token.ExpiryDate;
        }

        public void SetWebsiteTokenAsSettings(string token)
        {
            Settings.WebsiteAuthAccessToken = token;
            // The expiry is set locally, not read from the server: 80 days minus 5 minutes from
            // now. A token saved at 12:00 UTC therefore expires at 11:55 UTC eighty days later.
            Settings.WebsiteAuthTokenExpiry = System.DateTime.UtcNow.AddDays(80).AddMinutes(-5);
        }

        public void Logout()
        {
            Settings.ResetAllUserSettings();
        }
    }
}
