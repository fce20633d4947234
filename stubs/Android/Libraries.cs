// Stands in for the Android halves of the libraries MainActivity initialises (Plugin.CurrentActivity,
// Plugin.Permissions, Xamarin.Essentials, Rg.Plugins.Popup, FFImageLoading.Forms, UXDivers Grial) and
// for Xamarin.Auth's OAuth2Authenticator. Their shared halves are the core-side stand-ins in stubs/;
// these types sit in the same namespaces under names those do not use. What the Android halves would
// hook into the activity (renderers, permission dialogs) has no counterpart on the headless platform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        Context AppContext { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityTracker();

        private sealed class CurrentActivityTracker : ICurrentActivity
        {
            public Activity Activity { get; set; }

            public Context AppContext => Application.Context;

            public void Init(Activity activity, Bundle bundle)
            {
                Activity = activity;
            }
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// CrossPermissions (the core-side stand-in) grants a request as it is made, so no request
        /// waits for the activity's answer.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>Permissions (the core-side stand-in) grants a request as it is made, so no request waits for this answer.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>Popups are modal Forms pages on the headless platform: there is no renderer to register.</summary>
        public static void Init(Context context)
        {
        }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        /// <summary>CachedImage is a Forms Image on the headless platform: there is no renderer to register.</summary>
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}

namespace UXDivers.Grial
{
    public static class GrialKit
    {
        /// <summary>
        /// Grial's controls are the Forms views of the core-side stand-in, with nothing to hook into
        /// the activity; no licence is read or checked.
        /// </summary>
        public static void Init(Activity activity, string licenseResourceName)
        {
        }

        /// <summary>The OnOrientation values follow Device.Info, which the headless platform keeps up to date.</summary>
        /// <summary>A new locale becomes the app's culture, which refreshes the translated texts.</summary>
        public static void NotifyConfigurationChanged(Configuration newConfig)
        {
            var locale = newConfig?.Locale;
            if (locale != null)
            {
                var name = string.IsNullOrEmpty(locale.Country) ? locale.Language : locale.Language + "-" + locale.Country;
                if (!name.Equals(System.Globalization.CultureInfo.CurrentUICulture.Name, StringComparison.OrdinalIgnoreCase))
                {
                    CultureChangeNotifier.SetCulture(new System.Globalization.CultureInfo(name));
                }
            }
        }
    }

    public static class FormsHelper
    {
        /// <summary>Naming the type (typeof) has already loaded its assembly; this keeps the reference from being trimmed.</summary>
        public static void ForceLoadingAssemblyContainingType(Type type)
        {
            GC.KeepAlive(type.Assembly);
        }
    }
}

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public class Account
    {
        public Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = new Dictionary<string, string>(properties);
        }

        public string Username { get; }

        public Dictionary<string, string> Properties { get; }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        public bool IsAuthenticated => Account != null;

        public Account Account { get; }
    }

    public static class CustomTabsConfiguration
    {
        public static string CustomTabsClosingMessage { get; set; }
    }

    /// <summary>
    /// OAuth 2 with the authorization code: GetUI gives the browser intent for the authorization
    /// page; when the browser comes back to the redirect address (OnPageLoading), the code is
    /// exchanged for the token at the token address and Completed is raised with the account (or
    /// without one when the person refused or the exchange failed).
    /// </summary>
    public class OAuth2Authenticator
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _scope;
        private readonly Uri _authorizeUrl;
        private readonly Uri _redirectUrl;
        private readonly Uri _accessTokenUrl;
        private readonly GetUsernameAsyncFunc _getUsernameAsync;

        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl,
            Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _scope = scope;
            _authorizeUrl = authorizeUrl;
            _redirectUrl = redirectUrl;
            _accessTokenUrl = accessTokenUrl;
            _getUsernameAsync = getUsernameAsync;
            IsUsingNativeUI = isUsingNativeUI;
        }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public bool IsUsingNativeUI { get; }

        public bool HasCompleted { get; private set; }

        public Intent GetUI(Context context)
        {
            var query = new Dictionary<string, string>
            {
                { "client_id", _clientId },
                { "redirect_uri", _redirectUrl.AbsoluteUri },
                { "response_type", "code" },
                { "scope", _scope }
            };
            var address = _authorizeUrl.AbsoluteUri + (_authorizeUrl.Query.Length == 0 ? "?" : "&") + Encode(query);
            return new Intent(Intent.ActionView, Android.Net.Uri.Parse(address));
        }

        /// <summary>The browser is loading url: at the redirect address, the flow ends with its code or error.</summary>
        public virtual void OnPageLoading(Uri url)
        {
            if (!url.AbsoluteUri.StartsWith(_redirectUrl.AbsoluteUri, StringComparison.Ordinal))
            {
                return;
            }
            var parameters = (url.Query + "&" + url.Fragment.TrimStart('#')).TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : string.Empty);
            if (parameters.TryGetValue("code", out var code))
            {
                _ = ExchangeCodeAsync(code);
            }
            else
            {
                Complete(null);
            }
        }

        private async Task ExchangeCodeAsync(string code)
        {
            Account account = null;
            try
            {
                var form = new Dictionary<string, string>
                {
                    { "grant_type", "authorization_code" },
                    { "code", code },
                    { "redirect_uri", _redirectUrl.AbsoluteUri },
                    { "client_id", _clientId }
                };
                if (!string.IsNullOrEmpty(_clientSecret))
                {
                    form["client_secret"] = _clientSecret;
                }
                using (var response = await Http.PostAsync(_accessTokenUrl, new FormUrlEncodedContent(form)))
                {
                    response.EnsureSuccessStatusCode();
                    using (var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()))
                    {
                        var properties = json.RootElement.EnumerateObject().ToDictionary(
                            property => property.Name,
                            property => property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText());
                        var username = _getUsernameAsync == null ? string.Empty : await _getUsernameAsync(properties);
                        account = new Account(username, properties);
                    }
                }
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is JsonException || exception is TaskCanceledException)
            {
                Console.Error.WriteLine("OAuth token exchange failed: " + exception.Message);
            }
            Complete(account);
        }

        private void Complete(Account account)
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
            HasCompleted = true;
        }

        private static string Encode(IDictionary<string, string> values)
        {
            return string.Join("&", values.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty)));
        }
    }
}
