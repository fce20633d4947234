/*
 * Lists and deletes a user's custom observations through ObservationEndpointBase with token-based
 * auth. The paged list writes page number and size into the path and keywords into the query, e.g.
 * ".../paged/1/10?keywords=bp". It copies error and pagination state from the request provider.
 * The delete returns nothing, so HasError is its only outcome signal.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Observation
{
    public class ObservationService : BaseService, IObservationService
    {
        private readonly IRequestProvider _requestProvider;

        public ObservationService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserObservations(string keywords, int pageNumber, int pageSize)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.ObservationEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // Keywords are encoded but not trimmed; a null value yields "keywords=" because
            // WebUtility.UrlEncode returns null.
            builder.Query = $"keywords={WebUtility.UrlEncode(keywords)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return results;
        }

        public async Task DeleteObservation(string observationId)
        {
            var fullUri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            fullUri.Path = GlobalSetting.Instance.ObservationEndpointBase + "/userdata";

            // The id is trimmed and encoded, then appended to the builder's string instead of set
            // on Path. A null id would throw at Trim.
            var requestUri = fullUri.ToString() + $"/{WebUtility.UrlEncode(observationId.Trim())}";
            await _requestProvider.DeleteAsync(requestUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
