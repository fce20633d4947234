/*
 * Web view that carries the user's portal session and sends the app back to login when the portal
 * ends that session. SetAuthCookie, or SetAuthCookies directly, fills the Cookies container with
 * token, client and account cookies built from Settings. The Navigating and Navigated handlers
 * first check each URL for the portal's login or account-deletion page. On a match they navigate
 * the app to token login with the logout flag, and then they forward the event to any bound
 * command.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public class CustomWebView : WebView
    {
        bool isRetry;
        const string _redirectorUrl = "/mobile/redirector.aspx";

        public CustomWebView()
        {
            // The bindable default is null, so each instance creates its own container here;
            // SetAuthCookies adds to it without a null check.
            Cookies = new CookieContainer ();
            isRetry = false;
        }

        /// <summary>
        /// OneWayToSource: a delegate assigned to this property on the control is pushed to the
        /// bound view-model property, so the view model can run script and await its string result.
        /// Refresh, GoBack and CanGoBackFunction work the same way.
        /// </summary>
        public static BindableProperty EvaluateJavascriptProperty = BindableProperty.Create (
            propertyName: "EvaluateJavascript",
            returnType: typeof (Func<string, Task<string>>),
            declaringType: typeof (CustomWebView),
            defaultValue: default (Func<string, Task<string>>),
            defaultBindingMode: BindingMode.OneWayToSource);

        public Func<string, Task<string>> EvaluateJavascript {
            get { return (Func<string, Task<string>>)GetValue (EvaluateJavascriptProperty); }
            set { SetValue (EvaluateJavascriptProperty, value); }
        }

        public static BindableProperty RefreshProperty = BindableProperty.Create (
            propertyName: "Refresh",
            returnType: typeof (Action),
            declaringType: typeof (CustomWebView),
            defaultValue: default (Action),
            defaultBindingMode: BindingMode.OneWayToSource);

        public Action Refresh {
            get { return (Action)GetValue (RefreshProperty); }
            set { SetValue (RefreshProperty, value); }
        }

        public static BindableProperty GoBackProperty = BindableProperty.Create (
            propertyName: "GoBack",
            returnType: typeof (Action),
            declaringType: typeof (CustomWebView),
            defaultValue: default (Action),
            defaultBindingMode: BindingMode.OneWayToSource);

        public Action GoBack {
            get { return (Action)GetValue (GoBackProperty); }
            set { SetValue (GoBackProperty, value); }
        }

        public static BindableProperty CanGoBackFunctionProperty = BindableProperty.Create (
           propertyName: "CanGoBackFunction",
           returnType: typeof (Func<bool>),
           declaringType: typeof (CustomWebView),
           defaultValue: default (Func<bool>),
           defaultBindingMode: BindingMode.OneWayToSource);

        public Func<bool> CanGoBackFunction {
            get { return (Func<bool>)GetValue (CanGoBackFunctionProperty); }
            set { SetValue (CanGoBackFunctionProperty, value); }
        }

        /// <summary>
        /// Unlike the delegates above, this binds OneWay, so the action comes from the view model
        /// into the control.
        /// </summary>
        public static BindableProperty GoBackNavigationProperty = BindableProperty.Create (
            propertyName: "GoBackNavigation",
            returnType: typeof (Action),
            declaringType: typeof (CustomWebView),
            defaultValue: default (Action),
            defaultBindingMode: BindingMode.OneWay);

        public Action GoBackNavigation {
            get { return (Action)GetValue (GoBackNavigationProperty); }
            set { SetValue (GoBackNavigationProperty, value); }
        }

        /// <summary>
        /// If a binding supplies a container, it replaces the one made in the constructor, and
        /// cookies added to the old one are not carried over.
        /// </summary>
        public static readonly BindableProperty CookiesProperty = BindableProperty.Create (
              propertyName: "Cookies",
              returnType: typeof (CookieContainer),
              declaringType: typeof (CustomWebView),
              defaultValue: default (CookieContainer),
              defaultBindingMode: BindingMode.OneWay);

        public CookieContainer Cookies {
            get { return (CookieContainer)GetValue (CookiesProperty); }
            set { SetValue (CookiesProperty, value); }
        }

        public Command GoBackCommand { get; set; }
        public Command RefreshCommand { get; set; }

        /// <summary>
        /// The login check is awaited before NavigatedCommand runs, so the move to login is started
        /// before the bound command sees the event.
        /// </summary>
        public async void NewNavigated (object sender, WebNavigatedEventArgs e)
        {
            WriteDebugInfo ("Navigated", e.Url);
            await CheckUserWebLoggedin (e.Url);

            // The ?. gives null when no command is bound, and null == true is false, so nothing
            // runs then or when CanExecute refuses.
            if (NavigatedCommand?.CanExecute (e) == true)
                NavigatedCommand.Execute (e);
        }

        /// <summary>
        /// Same order as NewNavigated. Nothing here cancels the web navigation, so the page load
        /// goes on alongside the app's own navigation.
        /// </summary>
        public async void NewNavigating (object sender, WebNavigatingEventArgs e)
        {
            WriteDebugInfo ("Navigating", e.Url);
            await CheckUserWebLoggedin (e.Url);

            if (NavigatingCommand?.CanExecute (e) == true)
                NavigatingCommand.Execute (e);
        }

        void WriteDebugInfo (string method, string url)
        {
           
        }

        /// <summary>
        /// Matches a lower-cased substring anywhere in the URL. Example: a URL ending in
        /// /Login.aspx?ReturnUrl=%2fhome lowers to contain /login.aspx and triggers the move to
        /// TokenLoginViewModel; /Home.aspx does not.
        /// </summary>
        async Task CheckUserWebLoggedin (string url)
        {
            if (url.ToLower ().Contains ("/login.aspx") || url.ToLower ().Contains ("/useraccountdeleteconfirmation.aspx")) {
                var navigationService = ViewModelLocator.Resolve<Services.INavigationService> ();
                await navigationService.NavigateToAsync<Jalvoria.Core.ViewModels.Users.TokenLoginViewModel> (Consts.Logout, true);
            }
        }

        public static readonly BindableProperty NavigatingCommandProperty = BindableProperty.Create (
            propertyName: "NavigatingCommand",
            returnType: typeof (ICommand),
            declaringType: typeof (CustomWebView),
            defaultValue: default (ICommand),
            defaultBindingMode: BindingMode.OneWay);

        public ICommand NavigatingCommand {
            get { return (ICommand)GetValue (NavigatingCommandProperty); }
            set { SetValue (NavigatingCommandProperty, value); }
        }

        public static readonly BindableProperty NavigatedCommandProperty = BindableProperty.Create (
            propertyName: "NavigatedCommand",
            returnType: typeof (ICommand),
            declaringType: typeof (CustomWebView),
            defaultValue: default (ICommand),
            defaultBindingMode: BindingMode.OneWay);

        public ICommand NavigatedCommand {
            get { return (ICommand)GetValue (NavigatedCommandProperty); }
            set { SetValue (NavigatedCommandProperty, value); }
        }

        /// <summary>
        /// The website token call is awaited first and its result is discarded, so anything it
        /// stores in Settings is in place before SetAuthCookies reads the token and expiry values.
        /// </summary>
        public async Task SetAuthCookie ()
        {
            await Settings.GetWebsiteAccessToken ();
            SetAuthCookies ();
        }

        /// <summary>
        /// Every cookie is set for the dotted parent domain, is added against the portal's app host
        /// inside that domain, and shares the WebsiteAuthTokenExpiry expiry. Adding a cookie with
        /// the same name, domain and path replaces the earlier one, so calling this again
        /// overwrites old values, and the empty values clear what a previous profile left.
        /// </summary>
        public void SetAuthCookies ()
        {
            var globalSetting = new GlobalSetting ();
            Cookie pCookie = new Cookie {
                Name = "Token",
                Value = Jalvoria.Core.Helpers.Settings.AuthAccessToken,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pCookie);

            Cookie pClientCookie = new Cookie {
                Name = "ClientId",
                Value = globalSetting.ClientId,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pClientCookie);

            // Only the secret is URL-encoded, so characters such as ';' or ',' that a cookie value
            // cannot hold are escaped; the other values are added as they are.
            Cookie pClientCookieKey = new Cookie {
                Name = "ClientKey",
                Value = System.Net.WebUtility.UrlEncode(globalSetting.ClientSecret),
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pClientCookieKey);

            Cookie pWebTokenCookie = new Cookie {
                Name = "Pow",
                Value = Jalvoria.Core.Helpers.Settings.WebsiteAuthAccessToken,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pWebTokenCookie);

            // This cookie carries ParentUserId only for a sub-account. ContributorUserId below
            // sends the same setting only for a contributor, so at most one of the two is
            // non-empty.
            Cookie pUserIdCookie = new Cookie {
                Name = "ParentUserId",
                Value = Jalvoria.Core.Helpers.Settings.UserType == Helpers.LoggedInUserType.SubAccount ? Jalvoria.Core.Helpers.Settings.ParentUserId : string.Empty,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };

            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pUserIdCookie);

            Cookie pContributorUserIdCookie = new Cookie {
                Name = "ContributorUserId",
                Value = Jalvoria.Core.Helpers.Settings.UserType == LoggedInUserType.Contributor ? Jalvoria.Core.Helpers.Settings.ParentUserId : string.Empty,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };

            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pContributorUserIdCookie);


            // SubUsername goes into exactly one of this cookie and SubAccountUsername, chosen by
            // IsContributorProfile; if it is null or empty, both are empty. Example: SubUsername
            // "x" with IsContributorProfile true gives ContributorUsername=x and an empty
            // SubAccountUsername.
            Cookie pContributorUsernameCookie = new Cookie {
                Name = "ContributorUsername",
                Value = !string.IsNullOrEmpty(Jalvoria.Core.Helpers.Settings.SubUsername) && (Jalvoria.Core.Helpers.Settings.IsContributorProfile) ? Jalvoria.Core.Helpers.Settings.SubUsername : string.Empty,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };

            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pContributorUsernameCookie);

            Cookie pSubaccountUsernameCookie = new Cookie {
                Name = "SubAccountUsername",
                Value = !string.IsNullOrEmpty(Jalvoria.Core.Helpers.Settings.SubUsername) && (!Jalvoria.Core.Helpers.Settings.IsContributorProfile) ? Jalvoria.Core.Helpers.Settings.SubUsername : string.Empty,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pSubaccountUsernameCookie);


            Cookie pDevicePropCookie = new Cookie {
                Name = "DeviceUniqueIdentifier",
                Value = Jalvoria.Core.Helpers.Settings.DeviceUniqueIdentifier,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pDevicePropCookie);


            // Device.RuntimePlatform gives the platform name string, such as "iOS" or "Android".
            Cookie pPlatformTypeCookie = new Cookie {
                Name = "PlatformType",
                Value = Device.RuntimePlatform,
                Domain = GlobalSetting.WebsiteCookieDomain,
                Expires = Jalvoria.Core.Helpers.Settings.WebsiteAuthTokenExpiry
            };
            Cookies.Add (new Uri (GlobalSetting.WebsiteUrl), pPlatformTypeCookie);
        }
    }
}
