/*
 * Calls three utility endpoints of a remote API through the injected request provider: feedback is
 * sent with PUT, and ping and API status are read with GET. Each method builds an absolute URI
 * from the global API endpoint and the utility base path, then sends the request without a token.
 * It then copies the provider's HasError and Error onto this service before returning the
 * response, so callers check HasError after awaiting.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Utility;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Utility
{
    public class UtilityService : BaseService, IUtilityService
    {
        private readonly IRequestProvider _requestProvider;

        public UtilityService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
        public async Task<SuccessStatus> SendFeedback(Feedback feedback)
        {
            // Setting Path on the UriBuilder replaces any path already in APIEndpoint while
            // keeping its scheme, host and port.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.UtilityEndpointBase + "/sendfeedback"
            }.ToString();

            var respond = await _requestProvider.PutAsync<SuccessStatus, Feedback>(uri, feedback, HttpRequestAuthType.NonTokendBased);
            // Error state is copied right after the await, so it is overwritten by whichever call
            // finished last.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return respond;
        }

        public async Task<Ping> Ping()
        {
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.UtilityEndpointBase + "/ping"
            }.ToString();

            var respond = await _requestProvider.GetAsync<Ping>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return respond;
        }

        public async Task<APIStatus> CheckApiStatus()
        {
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.UtilityEndpointBase + "/apistatus"
            }.ToString();

            var respond = await _requestProvider.GetAsync<APIStatus>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return respond;
        }
    }
}
