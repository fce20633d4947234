/*
 * Calls the lab test endpoints of the backend API and returns their deserialized results. Each
 * method builds an absolute URI from GlobalSetting.Instance.APIEndpoint plus LabTestEndpointBase
 * and sends it through the injected request provider with token-based auth. After the await it
 * copies the provider's HasError and Error into the inherited BaseService properties. Those
 * properties are overwritten by every call, so they describe only the latest request to finish on
 * this instance.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.LabTests
{
    public class LabTestService : BaseService, ILabTestService
    {
        private readonly IRequestProvider _requestProvider;

        public LabTestService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<LabTestCategory>> GetLabTestCategory()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/categories/all";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<LabTestCategory>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async Task<List<LabTest>> GetLabTestByCategory(string categoryId)
        {
            var fullUri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            fullUri.Path = GlobalSetting.Instance.LabTestEndpointBase;

            // The encoded id is appended to the builder's finished string, not set on Path, so
            // UriBuilder never handles it. categoryId must not be null because it is trimmed.
            // Example: " 7 a " becomes ".../bycategory/7+a", since WebUtility.UrlEncode writes
            // spaces as '+'.
            var requestUri = fullUri.ToString() + $"/bycategory/{WebUtility.UrlEncode(categoryId.Trim())}";
            var results = await _requestProvider.GetAsync<List<LabTest>>(requestUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async Task<SuccessStatus> UpdateLabTestStatus(LabTestStatus labTestStatus)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/userdata/status";
            // The status object is sent as the PUT body, and its labTestId and active values are
            // repeated in the query string. labTestId must be non-null because it is trimmed.
            builder.Query = $"labTestId={WebUtility.UrlEncode(labTestStatus.labTestId.Trim())}&active={labTestStatus.active}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.PutAsync<SuccessStatus, LabTestStatus>(fullUri, labTestStatus, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async Task<List<LabTest>> SearchTracker(string keywords, string labTestCategoryId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/search";
            // keywords must be non-null because it is trimmed, while a null or blank category
            // drops the category parameter. Example: keywords " iron " with category "5" gives
            // "?keywords=iron&trackerCategoryId=5", and with category "" it gives only
            // "?keywords=iron".
            if (!string.IsNullOrWhiteSpace(labTestCategoryId))
            {
                builder.Query = $"keywords={WebUtility.UrlEncode(keywords.Trim())}&trackerCategoryId={WebUtility.UrlEncode(labTestCategoryId.Trim())}";
            }
            else
            {
                builder.Query = $"keywords={WebUtility.UrlEncode(keywords.Trim())}";
            }
            var fullUri = builder.ToString();

            var results = await _requestProvider.GetAsync<List<LabTest>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        /// <summary>
        /// This is the paged search: page number and size go into the path, e.g. page 2 of size 20
        /// gives ".../search/paged/2/20". Keywords and category are each optional, and pagination
        /// state is copied as well as the error state.
        /// </summary>
        public async Task<List<LabTest>> GetLabTestsByCategory(string keywords, string labTestCategoryId, int pageNumber, int pageSize)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/search/paged/{pageNumber}/{pageSize}";
            if (!string.IsNullOrWhiteSpace(keywords))
            {
                builder.Query = $"keywords={WebUtility.UrlEncode(keywords)}";
            }
            if (!string.IsNullOrWhiteSpace(labTestCategoryId))
            {
                var categoryQuery = $"labTestCategoryId={WebUtility.UrlEncode(labTestCategoryId.Trim())}";
                // The Query getter returns the text with its leading '?', so it is stripped before
                // reassignment to avoid a doubled '?'. Example: keywords "vit d" and category " 3
                // " yield "?keywords=vit+d&labTestCategoryId=3". Keywords are not trimmed here.
                var existingQuery = builder.Query.TrimStart('?');
                builder.Query = string.IsNullOrEmpty(existingQuery) ? categoryQuery : existingQuery + "&" + categoryQuery;
            }

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<LabTest>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return results;
        }

        public async Task<LabTest> GetLabTestById(string labTestId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // The id goes into Path without trimming or WebUtility.UrlEncode, so a null id
            // requests the endpoint base with a trailing slash.
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/{labTestId}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<LabTest>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async Task<CountResult> GetLabTestCount()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.LabTestEndpointBase + $"/active-lab-tests-count";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<CountResult>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }
    }
}
