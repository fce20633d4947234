using Jalvoria.Core.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;
using System.Net;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Services.Condition;

namespace Jalvoria.Core.Services.Condition
{
    public class ConditionService : BaseService, IConditionService
    {
        private readonly IRequestProvider _requestProvider;

        public ConditionService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        #region GetMethods
        /// <summary>
        /// Description: To custom user conditions  that are not master data to be mapped against.
        /// This has a paginated response  and also has filter on keywords.
        /// </summary>
        /// <param name="keywords">keywords to be searched with paging</param>
        /// <param name="pageNumber">Pagenumber to be filtered</param>
        /// <param name="pageSize">page size to limit the responses</param>
        /// <returns>CustomDataType1 IEnumerable</returns>
        public async Task<IEnumerable<CustomDataType1>> GetCustomUserCondition(string keywords, int pageNumber, int pageSize = 20)
        {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.ConditionEndpointBase + $"{"/userdata/customlist/paged/"}{pageNumber}{"/"}{pageSize}",
                Query = $"{"keywords="}{WebUtility.UrlEncode(keywords)}"
            }.ToString();
            var results = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;
            return results;
        }

        /// <summary>
        /// Description: To user condition  that are indexed to the master data to be mapped against.
        /// This a list response  without any filter.
        /// </summary>
        /// <returns>List DataItem</returns>
        public async Task<List<DataItem>> GetUserCondition()
        {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.ConditionEndpointBase + $"{"/userdata/all/simplelist"}",
            }.ToString();
            var results = await _requestProvider.GetAsync<List<DataItem>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return results;
        }

        /// <summary>
        /// Description: To delete the user condition.
        /// </summary>
        /// <param name="conditionId">real Id of the condition</param>
        public async Task DeleteCondition(string conditionId)
        {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.ConditionEndpointBase + $"{"/userdata"}",
            }.ToString() + $"{"/"}{WebUtility.UrlEncode(conditionId.Trim())}";
            await _requestProvider.DeleteAsync(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
        #endregion
    }
}
