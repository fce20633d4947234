/*
 * Lists and deletes a user's custom procedures through ProcedureEndpointBase with token-based
 * auth. The paged list places page number and size in the path, e.g. ".../paged/3/25", and
 * keywords in the query. It copies error and pagination state from the request provider into
 * BaseService. The delete returns nothing and records only HasError and Error.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Procedure
{
    public class ProcedureService : BaseService, IProcedureService
    {
        private readonly IRequestProvider _requestProvider;

        public ProcedureService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserProcedures(string keywords, int pageNumber, int pageSize)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.ProcedureEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // Keywords are encoded but not trimmed, and null encodes to an empty "keywords="
            // value.
            builder.Query = $"keywords={WebUtility.UrlEncode(keywords)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return results;
        }

        public async Task DeleteProcedure(string procedureId)
        {
            var fullUri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            fullUri.Path = GlobalSetting.Instance.ProcedureEndpointBase + "/userdata";

            // The id is trimmed and URL-encoded, then appended after the builder's string. It must
            // not be null.
            var requestUri = fullUri.ToString() + $"/{WebUtility.UrlEncode(procedureId.Trim())}";
            await _requestProvider.DeleteAsync(requestUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
