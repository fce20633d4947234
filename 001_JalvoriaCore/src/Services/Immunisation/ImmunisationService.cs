/*
 * Pages through and deletes immunisation records using the injected request provider with token
 * auth. After awaiting either method, callers read HasError and Error on this service; after the
 * list call, HasPagination and PaginationInfo also hold the provider's paging data.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Immunisation
{
    public class ImmunisationService : BaseService, IImmunisationService
    {
        private readonly IRequestProvider _requestProvider;

        public ImmunisationService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserImmunisations(string keywords, int pageNumber, int pageSize)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // pageNumber and pageSize are written into the path; for example, 3 and 25 give
            // '/userdata/customlist/paged/3/25' after the immunisation base.
            builderCreated.Path = GlobalSetting.Instance.ImmunisationEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // WebUtility.UrlEncode keeps the keywords a single query value, turning spaces into
            // '+' and '&' into '%26'.
            builderCreated.Query = $"keywords={WebUtility.UrlEncode(keywords)}";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return result;
        }

        public async Task DeleteImmunisation(string immunisationId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.ImmunisationEndpointBase + "/userdata";
            // A null id throws on Trim before any request; otherwise the trimmed, encoded id is
            // appended as the last segment after '/userdata'.
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(immunisationId.Trim())}";

            await _requestProvider.DeleteAsync(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
