/*
 * Pages through and deletes file vault entries through the injected request provider, using token
 * auth. Each call copies HasError and Error from the provider, and the list call also copies
 * HasPagination and PaginationInfo, so callers read these on this service after awaiting.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.FileVault
{
    public class FileVaultService : BaseService, IFileVaultService
    {
        private readonly IRequestProvider _requestProvider;

        public FileVaultService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetPagedCustomFilesList(string keywords, int pageNumber, int pageSize)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // Paging goes in the path: pageNumber 1 with pageSize 10 yields
            // '/userdata/customlist/paged/1/10' after the base.
            builderCreated.Path = GlobalSetting.Instance.FileVaultEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // The keywords text is URL-encoded, so characters such as '&' cannot start a new query
            // parameter.
            builderCreated.Query = $"keywords={WebUtility.UrlEncode(keywords)}";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return result;
        }

        public async Task DeleteFileVault(string fileVaultId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.FileVaultEndpointBase + "/userdata";
            // Trimming happens before encoding, so ' abc ' becomes 'abc'; the encoded id is then
            // appended after ToString as one path segment.
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(fileVaultId.Trim())}";

            await _requestProvider.DeleteAsync(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
