/*
 * Signs the user in to Google through Xamarin.Auth's OAuth2 flow and returns the token.
 * GetOrNullAsync builds a shared authenticator, returns a cached token if there is one, and
 * otherwise opens the sign-in UI and polls until the flow completes. OnAuthenticationCompleted
 * stores the token that the polling call returns.
 */
using Google.Apis.Auth.OAuth2.Responses;
using Jalvoria.Core.Helpers;
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;
using Xamarin.Auth;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.Droid.DependencyService.GoogleAccessTokenReader))]

namespace Jalvoria.Droid.DependencyService
{
    public class GoogleAccessTokenReader : IGoogleAccessTokenReader
    {
        /// <summary>
        /// Joined with spaces to form the scope parameter of the authorization request.
        /// </summary>
        public static readonly string[] GoogleAPIScopes = new string[]
        {
        };

        public async Task<TokenResponse> GetOrNullAsync()
        {
            // The authenticator is static and is rebuilt only after its flow has ended without a
            // usable token, so each instance gets its Completed handler attached once.
            if (Auth == null || (Auth.HasCompleted && !HasUsableToken()))
            {
                Token = null;
                var clientId = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
                var clientSecret = "";

                var redirectUri = "com.yourpackageid:/oauth2redirect";
                var authorizeUri = "https://accounts.google.com/o/oauth2/v2/auth";
                var accessTokenUri = "https://www.googleapis.com/oauth2/v4/token";
                Auth = new OAuth2Authenticator(clientId, clientSecret, String.Join(" ", GoogleAPIScopes), new Uri(authorizeUri), new Uri(redirectUri), new Uri(accessTokenUri), null, true);

                Auth.Completed += OnAuthenticationCompleted;
            }

            if (HasUsableToken())
            {
                return Token;
            }

            CustomTabsConfiguration.CustomTabsClosingMessage = null;

            var uiAuth = Auth.GetUI(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(uiAuth);

            // Checks every 500 ms. When sign-in succeeds, the Completed handler has already set
            // Token.
            while (!Auth.HasCompleted)
            {
                await Task.Delay(500);
            }

            // Stays null when authentication did not succeed, because the handler then leaves
            // Token unset.
            return Token;
        }

        private void OnAuthenticationCompleted(object sender, AuthenticatorCompletedEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                // expires_in comes as text and is parsed to an int.
                Token = new TokenResponse()
                {
                    AccessToken = e.Account.Properties["access_token"],
                    TokenType = e.Account.Properties["token_type"],
                    Scope = e.Account.Properties["scope"],
                    ExpiresInSeconds = int.Parse(e.Account.Properties["expires_in"]),
                    RefreshToken = e.Account.Properties.TryGetValue("refresh_token", out var refreshToken) ? refreshToken : null,
                    IssuedUtc = DateTime.UtcNow,
                };
            }
        }

        private static bool HasUsableToken()
        {
            return Token != null && Token.IssuedUtc.AddSeconds(Token.ExpiresInSeconds ?? 0) > DateTime.UtcNow;
        }

        public static OAuth2Authenticator Auth;

        /// <summary>
        /// Until it expires, later calls return this value without opening the sign-in page.
        /// </summary>
        public static TokenResponse Token
        {
            get;
            set;
        } = null;
    }
}
