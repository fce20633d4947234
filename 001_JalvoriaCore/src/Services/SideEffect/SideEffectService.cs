/*
 * Builds side-effect API addresses from the global endpoint settings and sends them through the
 * injected request provider with token-based auth. Each method assembles a URI with UriBuilder,
 * awaits one GET or DELETE, then copies the provider's HasError and Error into the properties
 * inherited from BaseService; the paged list also copies pagination data. Callers read those
 * properties after awaiting a call to learn whether it failed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.SideEffect
{
    public class SideEffectService : BaseService, ISideEffectService
    {
        // region Fields

        private readonly IRequestProvider _requestProvider;

        // region Constructors

        public SideEffectService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserSideEffects(string keywords
                                                                                , int pageNumber
                                                                                , int pageSize)
        {
            // Page number and size become path segments and keywords the query: page 2, size 10
            // and keywords "a b" yield .../userdata/customlist/paged/2/10?keywords=a+b. A null
            // keyword encodes to null and leaves "keywords=" empty.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.SideEffectEndpointBase
                       + string.Format("/userdata/customlist/paged/{0}/{1}", pageNumber, pageSize),

                Query = string.Format("keywords={0}", WebUtility.UrlEncode(keywords))
            }.ToString();

            IEnumerable<CustomDataType1> trackers = await _requestProvider
                .GetAsync<IEnumerable<CustomDataType1>>(uri, HttpRequestAuthType.TokenBased);

            // The copy happens after the await, so it describes this request; only this list call
            // also copies pagination data.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return trackers;
        }

        public async Task DeleteSideEffect(string sideEffectId)
        {
            // The trimmed id is URL-encoded and appended after the builder's output, so a '/'
            // inside it becomes %2F and the id stays one segment after /userdata. A null id throws
            // on Trim.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.SideEffectEndpointBase  + "/userdata"
            }.ToString() + string.Format("/{0}", WebUtility.UrlEncode(sideEffectId.Trim()));

            await _requestProvider
                .DeleteAsync(uri, HttpRequestAuthType.TokenBased);

            // Nothing is returned, so failure shows only through HasError and Error.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<List<UserSideEffect>> GetSideEffects(string userMedicineId, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            builder.Path = GlobalSetting.Instance.SideEffectEndpointBase                          
                           + "/userdata/bymedicinefilter";

        

            // This id-only query stands unless a date branch below replaces it whole.
            builder.Query = string.Format("userMedicineId={0}", userMedicineId.Trim());

            // A date counts only if it is neither null nor DateTime.MinValue. With both set they
            // are sent as given, and with only fromDate set, toDate becomes the current local
            // time. With fromDate null and toDate set, fromDate becomes 1900-01-01. Any other mix,
            // such as a MinValue fromDate with a set toDate, sends no dates.
            if (fromDate != null && fromDate != DateTime.MinValue && toDate != null && toDate != DateTime.MinValue)
            {
                builder.Query = string.Format("userMedicineId={0}&fromDate={1}&toDate={2}", userMedicineId.Trim(), WebUtility.UrlEncode(fromDate.Value.ToString(CultureInfo.InvariantCulture)), WebUtility.UrlEncode(toDate.Value.ToString(CultureInfo.InvariantCulture)));
            }
            else if (fromDate != null && fromDate != DateTime.MinValue && toDate == null)
            {
                builder.Query = string.Format("userMedicineId={0}&fromDate={1}&toDate={2}", userMedicineId.Trim(), WebUtility.UrlEncode(fromDate.Value.ToString(CultureInfo.InvariantCulture)), WebUtility.UrlEncode(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
            }
            else if (fromDate == null && toDate != null && toDate != DateTime.MinValue)
            {
                // The floor date formats invariantly as 01/01/1900 00:00:00 and encodes to
                // 01%2F01%2F1900+00%3A00%3A00.
                builder.Query = string.Format("userMedicineId={0}&fromDate={1}&toDate={2}", userMedicineId.Trim(), WebUtility.UrlEncode(new DateTime(1900, 01, 01).ToString(CultureInfo.InvariantCulture)), WebUtility.UrlEncode(toDate.Value.ToString(CultureInfo.InvariantCulture)));
            }

            string uri = builder.ToString();


            List<UserSideEffect> userSideEffects = await _requestProvider
                .GetAsync<List<UserSideEffect>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return userSideEffects;
        }
    }
}
