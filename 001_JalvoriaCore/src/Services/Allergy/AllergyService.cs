/*
 * Builds allergy endpoint URLs from the global API endpoint and the allergy base path, then sends
 * token-based requests through the shared request provider. After each awaited call, the
 * provider's error state is copied onto this service, and the paged list also copies pagination
 * state. Callers read HasError and Error after the await, and these values describe only the most
 * recent request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Allergy {
    public class AllergyService: BaseService, IAllergyService {

        private readonly IRequestProvider _requestProvider;

        #region Constructors
        public AllergyService(IRequestProvider requestProvider) {
            _requestProvider = requestProvider;
        }
        #endregion

        #region Service Methods
        public async Task<IEnumerable<CustomDataType1>> GetCustomUserAllergies(string keywords, int pageNumber, int pageSize) {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Page number and size go into the path, not the query, so page 2 of size 20 gives
            // .../userdata/customlist/paged/2/20.
            uri.Path = GlobalSetting.Instance.AllergyEndpointBase + string.Format("/userdata/customlist/paged/{0}/{1}", pageNumber, pageSize);
            uri.Query = string.Format("keywords={0}", WebUtility.UrlEncode(keywords));
            var endpoint = uri.ToString();
            var result = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;
            return result;
        }

        public async Task DeleteAllergy(string allergyId) {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uri.Path = GlobalSetting.Instance.AllergyEndpointBase + "/userdata";
            // The id is trimmed and URL-encoded, then appended after ToString as its own segment,
            // so " 42 " becomes /userdata/42; a null id throws before any request is sent.
            var endpoint = uri.ToString() + string.Format("/{0}", WebUtility.UrlEncode(allergyId.Trim()));
            await _requestProvider.DeleteAsync(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
        #endregion
    }
}
