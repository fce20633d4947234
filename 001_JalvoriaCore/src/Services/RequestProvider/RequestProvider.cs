/*
 * Sends JSON and form-encoded HTTP requests for the app's service layer and turns each reply into
 * a typed result, error details or app navigation. Each public verb method builds a fresh
 * HttpClient, clears the shared error state, adds auth and device headers, sends through a retry
 * policy, and then calls HandleResponse. HandleResponse either records an error from a failed
 * status or, on success, reads server control headers and may move the app to maintenance or login
 * screens. The reply body is then checked for an embedded error object before it is deserialized
 * into the result type. Callers read HasError, Error and PaginationInfo afterwards, so these
 * belong to whichever call on the instance finished last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Views.Utility;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Polly;
using Xamarin.Essentials;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Helpers.Utility;
using System.Web;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.ViewModels.Utility;

namespace Jalvoria.Core.Services.RequestProvider
{
    /// <summary>
    /// Exceptions never reach callers: every public method catches them, reports them to App Center
    /// Crashes with the URL, and returns default(TResult), so a null or zero result together with
    /// HasError is how failure shows.
    /// </summary>
    public class RequestProvider : IRequestProvider
    {
        /// <summary>
        /// Used only for reading replies; request bodies go through
        /// JsonConvert.SerializeObject(data) without these settings.
        /// </summary>
        readonly JsonSerializerSettings _serializerSettings;

        /// <summary>
        /// Per-call outcome state that is overwritten at the start of each request, so concurrent
        /// calls on one instance share and overwrite it.
        /// </summary>
        bool _hasError;
        bool _hasPagination;
        CustomError _error = new CustomError();
        Pagination _pagination = new Pagination();
        /// <summary>
        /// Flags set from response headers and acted on by the Check methods; the unlinked and
        /// logout flags are reset after navigation, while the maintenance flag changes only when a
        /// later response carries the header again.
        /// </summary>
        bool _isMaintenanceMode;
        bool _isUnlinkedUser;
        bool _islogout;

        /// <summary>
        /// Replies are read with camelCase names, dates as UTC, null members skipped and enums
        /// taken from their string names.
        /// </summary>
        public RequestProvider()
        {
            _serializerSettings =
                 new JsonSerializerSettings
                 {
                     ContractResolver = new CamelCasePropertyNamesContractResolver(),
                     DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                     NullValueHandling = NullValueHandling.Ignore,
                 };
            _serializerSettings.Converters.Add(new StringEnumConverter());
        }

        /// <summary>
        /// Plain wrappers over the shared fields, so a caller can also reset or replace them
        /// between calls.
        /// </summary>
        public bool HasError { get => _hasError; set => _hasError = value; }
        public CustomError Error { get => _error; set => _error = value; }
        public bool HasPagination { get => _hasPagination; set => _hasPagination = value; }
        public Pagination PaginationInfo { get => _pagination; set => _pagination = value; }


        /// <summary>
        /// The only verb that clears PaginationInfo before sending, so paging data from
        /// ReadResponseHeaders describes this GET alone.
        /// </summary>
        public async Task<TResult> GetAsync<TResult>(string uri, HttpRequestAuthType requestAuthType)
        {

            TResult result = default(TResult);

            try
            {

                var httpClient = CreateHttpClient();

                // Reset before sending so a value left by an earlier call cannot leak into this
                // result.
                _hasError = false;
                _error = new CustomError();

                _hasPagination = false;
                _pagination = new Pagination();

                await AddAuthenticationCredentials(httpClient, requestAuthType);
                AddDefaultHeaderParameter(httpClient);
                // Only exceptions are retried; a non-success status comes back as a normal
                // response and is handled by HandleResponse.
                var response = await QueryServiceWithRetryPolicy(() => httpClient.GetAsync(uri));
                await HandleResponse(response);

                var serialized = await response.Content.ReadAsStringAsync();

                // A plain substring test on the raw body; the error is recorded only when the
                // parsed body is a JSON object with an "Error" object member, otherwise the body
                // is deserialized as TResult.
                if (serialized.Contains("ErrorDescription"))
                {
                    var errorObject = (JsonConvert.DeserializeObject<JToken>(serialized, _serializerSettings) as JObject)?["Error"] as JObject;
                    if (errorObject != null)
                    {
                        _hasError = true;
                        _error = JsonConvert.DeserializeObject<CustomError>(errorObject.ToString(), _serializerSettings);
                    }
                }
                // Also false after HandleResponse has recorded a failed status, which leaves the
                // result at its default.
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }

                response = null;
            }
            catch (Exception e)
            {
                // Reported properties carry the URL only, not the request or response body.
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("GetAsync Error", uri, string.Empty, e.ToString());
            }
            return result;
        }


        /// <summary>
        /// Body and result share one type, and this overload defaults to bearer-token auth, unlike
        /// the two-type and string overloads below.
        /// </summary>
        public async Task<TResult> PostAsync<TResult>(string uri, TResult data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.TokenBased)
        {
            TResult result = default(TResult);
            string serialized = string.Empty;

            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestAuthType);
                AddDefaultHeaderParameter(httpClient);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                HttpResponseMessage response;
                // The inner catch marks the call as failed before rethrowing, so HasError is true
                // when the outer catch logs the exception.
                try
                {
                    response = await QueryServiceWithRetryPolicy(() => httpClient.PostAsync(uri, content));
                    await HandleResponse(response);
                    serialized = await response.Content.ReadAsStringAsync();
                }
                catch (Exception)
                {
                    _hasError = true;
                    throw;
                }

                // Unlike GetAsync, the error flag is set before the "Error" member is read; a body
                // without it throws and ends in the outer catch with HasError still true.
                if (serialized.Contains("ErrorDescription"))
                {
                    _hasError = true;
                    dynamic errorResponse = JsonConvert.DeserializeObject<dynamic>(serialized, _serializerSettings);
                    _error = JsonConvert.DeserializeObject<CustomError>(errorResponse.Error.ToString(), _serializerSettings);
                }
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                response = null;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("PostAsync Error", uri, JsonConvert.SerializeObject(data), e.ToString());
            }
            return result;
        }


        /// <summary>
        /// Request and reply types differ; auth defaults to client id and secret rather than a
        /// bearer token.
        /// </summary>
        public async Task<TResult> PostAsync<TResult, TParam>(string uri, TParam data, HttpRequestAuthType requestAuthType = HttpRequestAuthType.NonTokendBased)
        {
            TResult result = default(TResult);
            string serialized = string.Empty;

            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestAuthType);
                AddDefaultHeaderParameter(httpClient);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                HttpResponseMessage response;
                try
                {
                    response = await QueryServiceWithRetryPolicy(() => httpClient.PostAsync(uri, content));
                    await HandleResponse(response);
                    serialized = await response.Content.ReadAsStringAsync();
                }
                catch (Exception)
                {
                    _hasError = true;
                    throw;
                }

                if (serialized.Contains("ErrorDescription"))
                {
                    _hasError = true;
                    dynamic errorResponse = JsonConvert.DeserializeObject<dynamic>(serialized, _serializerSettings);
                    _error = JsonConvert.DeserializeObject<CustomError>(errorResponse.Error.ToString(), _serializerSettings);
                }
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                response = null;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("PostAsync Error", uri, JsonConvert.SerializeObject(data), e.ToString());
            }
            return result;
        }


        /// <summary>
        /// The string is sent exactly as given with a form-urlencoded content type, so the caller
        /// builds and encodes the key=value pairs.
        /// </summary>
        public async Task<TResult> PostAsync<TResult>(string uri, string data, HttpRequestAuthType requestType = HttpRequestAuthType.NonTokendBased)
        {
            TResult result = default(TResult);

            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestType);
                AddDefaultHeaderParameter(httpClient);

                var content = new StringContent(data);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                var response = await QueryServiceWithRetryPolicy(() => httpClient.PostAsync(uri, content));
                await HandleResponse(response);


                var serialized = await response.Content.ReadAsStringAsync();
                if (serialized.Contains("ErrorDescription"))
                {
                    _hasError = true;
                    dynamic errorResponse = JsonConvert.DeserializeObject<dynamic>(serialized, _serializerSettings);
                    _error = JsonConvert.DeserializeObject<CustomError>(errorResponse.Error.ToString(), _serializerSettings);

                }
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                response = null;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("PostAsync Error", uri, JsonConvert.SerializeObject(data), e.ToString());
            }
            return result;
        }



        /// <summary>
        /// Same flow as the JSON POST but sent as PUT, with bearer-token auth by default.
        /// </summary>
        public async Task<TResult> PutAsync<TResult, TParam>(string uri, TParam data, HttpRequestAuthType requestType = HttpRequestAuthType.TokenBased)
        {
            TResult result = default(TResult);
            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestType);
                AddDefaultHeaderParameter(httpClient);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await QueryServiceWithRetryPolicy(() => httpClient.PutAsync(uri, content));
                await HandleResponse(response);


                var serialized = await response.Content.ReadAsStringAsync();
                if (serialized.Contains("ErrorDescription"))
                {
                    _hasError = true;
                    dynamic errorResponse = JsonConvert.DeserializeObject<dynamic>(serialized, _serializerSettings);
                    _error = JsonConvert.DeserializeObject<CustomError>(errorResponse.Error.ToString(), _serializerSettings);
                }
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                response = null;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("PutAsync Error", uri, JsonConvert.SerializeObject(data), e.ToString());
            }
            return result;
        }

        /// <summary>
        /// Sends data and reads the reply into the same type.
        /// </summary>
        public async Task<TResult> PutAsync<TResult>(string uri, TResult data, HttpRequestAuthType requestType = HttpRequestAuthType.TokenBased)
        {
            TResult result = default(TResult);
            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestType);
                AddDefaultHeaderParameter(httpClient);

                var content = new StringContent(JsonConvert.SerializeObject(data));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await QueryServiceWithRetryPolicy(() => httpClient.PutAsync(uri, content));
                await HandleResponse(response);


                var serialized = await response.Content.ReadAsStringAsync();
                if (serialized.Contains("ErrorDescription"))
                {
                    _hasError = true;
                    dynamic errorResponse = JsonConvert.DeserializeObject<dynamic>(serialized, _serializerSettings);
                    _error = JsonConvert.DeserializeObject<CustomError>(errorResponse.Error.ToString(), _serializerSettings);
                }
                if (_hasError == false)
                {
                    result = await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
                }
                response = null;
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("PutAsync Error", uri, JsonConvert.SerializeObject(data), e.ToString());
            }
            return result;
        }


        /// <summary>
        /// No body is read; failure shows only through HasError and Error as set by HandleResponse
        /// or the catch.
        /// </summary>
        public async Task DeleteAsync(string uri, HttpRequestAuthType requestType)
        {
            try
            {
                var httpClient = CreateHttpClient();

                _hasError = false;
                _error = new CustomError();

                await AddAuthenticationCredentials(httpClient, requestType);
                AddDefaultHeaderParameter(httpClient);

                var response = await QueryServiceWithRetryPolicy(() => httpClient.DeleteAsync(uri));
                await HandleResponse(response);
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string>
                {
                    { "Url", uri}
                };

                Crashes.TrackError(e, properties);
                WriteDebugInfo("DeleteAsync Error", uri, string.Empty, e.ToString());
            }
        }

        /// <summary>
        /// Any exception while reading settings or the token is swallowed, so the request still
        /// goes out without an Authorization header.
        /// </summary>
        async Task AddAuthenticationCredentials(HttpClient httpClient, HttpRequestAuthType type)
        {
            try
            {

                // NonTokendBased sends client credentials; every other auth type sends the stored
                // access token as a Bearer header, or no header when that token is blank.
                var setting = new GlobalSetting();
                if (type == HttpRequestAuthType.NonTokendBased)
                {

                    if (!string.IsNullOrWhiteSpace(setting.ClientId) && !string.IsNullOrWhiteSpace(setting.ClientSecret))
                    {
                        AddBasicAuthenticationHeader(httpClient, setting.ClientId, setting.ClientSecret);
                    }
                }
                else
                {

                    var token = await Settings.GetAccessToken();
                    if (!string.IsNullOrWhiteSpace(token))
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Does nothing when the client is null or when either credential is blank.
        /// </summary>
        private void AddBasicAuthenticationHeader(HttpClient httpClient, string clientId, string clientSecret)
        {
            if (httpClient == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(clientSecret))
            {
                return;
            }

            // Basic auth value is the Base64 of "id:secret" in ASCII; for id "a" and secret "b"
            // the header is "Basic YTpi".
            var authenticationHeaderValue = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{clientId}:{clientSecret}"));
            httpClient.DefaultRequestHeaders.Add("Authorization", "Basic " + authenticationHeaderValue);
            // The id and secret are also sent as their own headers alongside the Basic header.
            httpClient.DefaultRequestHeaders.Add("client_id", clientId);
            httpClient.DefaultRequestHeaders.Add("client_secret", clientSecret);
        }


        /// <summary>
        /// Adds a header with the given name and a freshly generated GUID as its value; an empty
        /// name adds nothing.
        /// </summary>
        private void AddHeaderParameter(HttpClient httpClient, string parameter)
        {
            if (httpClient == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(parameter))
            {
                return;
            }

            httpClient.DefaultRequestHeaders.Add(parameter, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Identifies the device, platform, time zone and, when a sub-user is set, which user the
        /// request acts for.
        /// </summary>
        private void AddDefaultHeaderParameter(HttpClient httpClient)
        {
            if (httpClient == null)
            {
                return;
            }

            // The sub-username goes out under exactly one of two header names, chosen by the
            // contributor-profile flag; when the sub-username is empty neither header is sent.
            if (!string.IsNullOrEmpty(Settings.SubUsername) && !Settings.IsContributorProfile)
                httpClient.DefaultRequestHeaders.Add("x-subaccountusername", Settings.SubUsername);
            else if (!string.IsNullOrEmpty(Settings.SubUsername) && Settings.IsContributorProfile)
                httpClient.DefaultRequestHeaders.Add("x-contributorusername", Settings.SubUsername);


            var localDate = DateTimeUtility.GetFormattedUTCDateTime(DateTime.Now);
            var utcDate = DateTimeUtility.GetFormattedUTCDateTime(DateTime.Now);

            httpClient.DefaultRequestHeaders.Add("x-platformtype", Device.RuntimePlatform);
            httpClient.DefaultRequestHeaders.Add("x-deviceid", Settings.DeviceUniqueIdentifier);
            // Offset in whole minutes from UTC, rounded; a device at UTC+5:30 sends "330" and one
            // at UTC-5 sends "-300".
            httpClient.DefaultRequestHeaders.Add("x-utcoffset", Math.Round((DateTime.Now - DateTime.UtcNow).TotalMinutes).ToString());
        }

        /// <summary>
        /// Runs once per request, before the caller reads the body, and fills the shared error or
        /// triggers navigation.
        /// </summary>
        async Task HandleResponse(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {

                var serialized = await response.Content.ReadAsStringAsync();
                _hasError = true;
                _error = new CustomError();

                TokenError tokenError = null;
                // Only 401 and 403 bodies are parsed as a token error; if that parse gives null,
                // the status-code branch below is used instead.
                if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    tokenError = await Task.Run(() => JsonConvert.DeserializeObject<TokenError>(serialized, _serializerSettings));
                }

                if (tokenError != null)
                {


                    // Maps OAuth-style error strings to app error codes; an unlisted string leaves
                    // ErrorCode at the value a new CustomError holds, but the description is still
                    // copied.
                    switch (tokenError.Error)
                    {
                        case "invalid_username":
                            _error.ErrorCode = (int)ErrorCode.UsernameNotFound;
                            break;

                        case "user_not_approved":
                            _error.ErrorCode = (int)ErrorCode.UserNotApproved;
                            break;

                        case "user_locked_out":
                            _error.ErrorCode = (int)ErrorCode.UserLockedOut;
                            break;

                        case "invalid_grant":
                            _error.ErrorCode = (int)ErrorCode.InvalidUsernameOrPassword;
                            break;

                        case "invalid_study_id":
                            _error.ErrorCode = (int)ErrorCode.InvalidStudyID;
                            break;

                        case "study_users_limit_reached":
                            _error.ErrorCode = (int)ErrorCode.StudyUsersLimitReached;
                            break;

                        case "participation_ended":
                            _error.ErrorCode = (int)ErrorCode.ParticipationEnded;
                            break;

                    }

                    _error.ErrorDescription = tokenError.ErrorDescription;

                }
                else
                {
                    // Fallback keeps the numeric status and the raw body; a 404 with body "Not
                    // found" gives ErrorCode 404 and that text.
                    _error.ErrorCode = (int)response.StatusCode;
                    _error.ErrorDescription = serialized;
                }
            }
            else
            {
                // Headers are read before the checks because the checks act on the flags set
                // there, and the order means maintenance is handled before unlink and logout.
                ReadResponseHeaders(response);
                await CheckMaintenanceMode();
                await CheckUserUnlinkedApp();
                await CheckLogouts();
            }

        }

        /// <summary>
        /// Copies paging figures, the settings timestamp and the server control flags from a
        /// successful response into shared state and settings.
        /// </summary>
        void ReadResponseHeaders(HttpResponseMessage response)
        {
            // Paging is read only when the total-count header is present; the other three paging
            // headers are then converted too, and Convert.ToInt32 throws on an empty string, which
            // would end in the caller's catch.
            if (!string.IsNullOrWhiteSpace(GetHeaderValue(response, "x-paging-totalrecordcount")))
            {
                _pagination.PageCount = Convert.ToInt32(GetHeaderValue(response, "x-paging-pagecount"));
                _pagination.RecordCount = Convert.ToInt32(GetHeaderValue(response, "x-paging-totalrecordcount"));
                _pagination.PageSize = Convert.ToInt32(GetHeaderValue(response, "x-paging-pagesize"));
                _pagination.PageNumber = Convert.ToInt32(GetHeaderValue(response, "x-paging-pageno"));
            }

            // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on other
            // text.
            if (!string.IsNullOrWhiteSpace(GetHeaderValue(response, "x-maintenance-mode")))
            {
                _isMaintenanceMode = Convert.ToBoolean(GetHeaderValue(response, "x-maintenance-mode"));
            }

            if (!string.IsNullOrWhiteSpace(GetHeaderValue(response, "x-settings-update")))
            {
                // Stores the server's settings timestamp as parsed by DateTimeUtility.ParseExact.
                Settings.AppSettingsCurrentUpdateDateTime = DateTimeUtility.ParseExact(GetHeaderValue(response, "x-settings-update"));
            }
            if (!string.IsNullOrWhiteSpace(GetHeaderValue(response, "x-unlinked-user")))
            {
                _isUnlinkedUser = Convert.ToBoolean(GetHeaderValue(response, "x-unlinked-user"));
            }
            if (!string.IsNullOrWhiteSpace(GetHeaderValue(response, "x-logout")))
            {
                _islogout = Convert.ToBoolean(GetHeaderValue(response, "x-logout"));
            }
        }


        /// <summary>
        /// Returns the first value of the header, or an empty string when the header is absent.
        /// </summary>
        private string GetHeaderValue(HttpResponseMessage response, string key)
        {
            IEnumerable<string> values;
            var value = string.Empty;
            if (response.Headers.TryGetValues(key, out values) == true)
            {
                value = values.FirstOrDefault();
            }
            return value;
        }


        void WriteDebugInfo(string method, string url, string input, string output)
        {
        }

        /// <summary>
        /// Retries any exception up to seven times, waiting 2^attempt seconds: 2, 4, 8, 16, 32, 64
        /// and 128, so about 254 seconds of waiting before the last exception propagates.
        /// </summary>
        async Task<HttpResponseMessage> QueryServiceWithRetryPolicy(Func<Task<HttpResponseMessage>> action)
        {
            var retry = 7;
            var retryMultiple = 2;

            // The same delegate is invoked on every attempt, so the request is rebuilt from the
            // same client and content each time.
            return await Policy
                .Handle<Exception>(ex => true)
                .WaitAndRetryAsync(retry, retryAttempt => TimeSpan.FromSeconds(Math.Pow(retryMultiple, retryAttempt)), (exception, timeSpan, retryCount, context) =>
                {
                })
                .ExecuteAsync(async () =>
                {
                    return await action.Invoke();
                });
        }

        /// <summary>
        /// A new client per call keeps headers added to DefaultRequestHeaders from piling up across
        /// requests; every request asks for application/json.
        /// </summary>
        HttpClient CreateHttpClient()
        {
            var httpClient = new HttpClient
            {
                DefaultRequestHeaders = { Accept = { new MediaTypeWithQualityHeaderValue("application/json") } }
            };

            return httpClient;
        }

        private async Task VerifyAppVersion()
        {
        }

        /// <summary>
        /// Navigates on every successful response while the maintenance flag stays true, since the
        /// flag is not cleared here.
        /// </summary>
        async Task CheckMaintenanceMode()
        {
            if (_isMaintenanceMode)
            {
                await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<MaintenanceViewModel>(true);
            }
        }

        /// <summary>
        /// Sends the user to token login with the logout argument when the server reports the app
        /// as unlinked.
        /// </summary>
        async Task CheckUserUnlinkedApp()
        {
            if (_isUnlinkedUser)
            {
                await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TokenLoginViewModel>(Consts.Logout, true);
                // Cleared only after navigation completes, so one header triggers a single
                // redirect.
                _isUnlinkedUser = false;
            }
        }

        async Task CheckLogouts()
        {
            if (_islogout)
            {
                await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync<TokenLoginViewModel>(Consts.Logout, true);
                _islogout = false;
            }
        }

    }
}
