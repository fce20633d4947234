/*
 * Fetches three settings resources from the app-settings base path of the global API endpoint
 * through the shared request provider, each deserialized into its own model. Every method builds
 * the URL, awaits a GET, then copies the provider's HasError and Error onto this service. Those
 * values therefore describe only the latest call and should be read once it completes. None of
 * these calls copy pagination state.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Settings;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.AppSettings {
    public class AppSettingService: BaseService, IAppSettingService {

        private readonly IRequestProvider _requestProvider;

        #region Constructors
        public AppSettingService(IRequestProvider requestProvider) {
            _requestProvider = requestProvider;
        }
        #endregion

        #region Service Methods
        public async Task<Models.Settings.AppSetting> GetAppSettings() {
            var globalSetting = new GlobalSetting();
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uri.Path = string.Format(GlobalSetting.Instance.AppSettingEndpointBase + "/appsettings");
            var endpoint = uri.ToString();
            // The returned model is whatever the provider deserializes, so callers should check
            // HasError alongside it.
            var result = await _requestProvider.GetAsync<AppSetting>(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<AppInitSetting> GetAppInitSettings() {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uri.Path = string.Format(GlobalSetting.Instance.AppSettingEndpointBase + "/appinitsettings");
            var endpoint = uri.ToString();
            // Unlike the other two requests here, this one is sent with the non-token auth type
            // rather than TokenBased.
            var result = await _requestProvider.GetAsync<AppInitSetting>(endpoint, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<PartnerHomepage> GetPartnerHomepage() {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Same pattern as the calls above, with a hyphenated path segment appended to the
            // app-settings base.
            uri.Path = string.Format(GlobalSetting.Instance.AppSettingEndpointBase + "/partner-homepage");
            var endpoint = uri.ToString();
            var result = await _requestProvider.GetAsync<PartnerHomepage>(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        #endregion
    }
}
