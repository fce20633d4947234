/*
 * Lists journal entries filtered by keywords and importance, and deletes entries, over the web API
 * using the injected request provider with token auth. Each method copies HasError and Error from
 * the provider afterwards, and the list call also copies HasPagination and PaginationInfo for the
 * caller.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Journal
{
    public class JournalService : BaseService, IJournalService
    {
        private readonly IRequestProvider _requestProvider;

        public JournalService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomJournalList(string keywords, JournalImportance importance, int pageNumber, int pageSize)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // Paging is in the path; for example, pageNumber 1 and pageSize 50 give
            // '/userdata/customlist/paged/1/50' after the base.
            builderCreated.Path = GlobalSetting.Instance.JournalEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // The importance enum is interpolated by its name, not its number, unless its value
            // has no named member. Keywords are URL-encoded so they remain one parameter.
            builderCreated.Query = $"keywords={WebUtility.UrlEncode(keywords)}&importance={importance}";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return result;
        }

        public async Task DeleteJournal(string journalId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.JournalEndpointBase + "/userdata";
            // The id is trimmed and encoded, then follows '/userdata' as its own segment, so ' 7 '
            // is sent as '7'.
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(journalId.Trim())}";

            await _requestProvider.DeleteAsync(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
