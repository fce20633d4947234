/*
 * Fetches health panels and saves the user's panel settings through the injected request provider,
 * with token-based auth. Each method builds a URL from APIEndpoint and MyHealthEndpointBase,
 * awaits one request, and then copies the provider's HasError and Error onto this service for the
 * caller to check.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthPanels;
using Jalvoria.Core.Services.RequestProvider;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.HealthRecord
{
    public class MyHealthService : BaseService, IMyHealthService
    {
        private readonly IRequestProvider _requestProvider;

        public MyHealthService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<HealthPanel>> GetHealthPanelAll()
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new System.UriBuilder(creationUri);
            // Setting Path replaces any path in APIEndpoint, giving
            // '{host}/{MyHealthEndpointBase}/all'.
            builderCreated.Path = GlobalSetting.Instance.MyHealthEndpointBase + $"/all";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<List<HealthPanel>>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<HealthPanel> GetHealthPanel(string healthPanelId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new System.UriBuilder(creationUri);
            // Here the id becomes part of Path rather than being appended after ToString, so
            // UriBuilder escapes it instead of WebUtility.UrlEncode.
            builderCreated.Path = $"{GlobalSetting.Instance.MyHealthEndpointBase}/{healthPanelId}";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<HealthPanel>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<SuccessStatus> UpdateHealthPanelSetting(List<UserHealthPanelSetting> healthPanelSettingList)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new System.UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.MyHealthEndpointBase + "/userdata/setting";
            string uriString = builderCreated.ToString();

            // The whole settings list goes in a single PUT body, so one SuccessStatus comes back
            // for all of it.
            var result = await _requestProvider.PutAsync<SuccessStatus, List<UserHealthPanelSetting>>(uriString, healthPanelSettingList, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }
    }
}
