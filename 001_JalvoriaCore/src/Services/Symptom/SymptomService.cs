/*
 * Wraps the symptom API: it lists a user's custom symptoms page by page, deletes one, and fetches
 * recorded symptoms. These come either for one condition id or, in GetOtherSymptoms, with no
 * condition, optionally limited to a date range. Each method builds its address with UriBuilder
 * from the global endpoint settings and awaits one token-authenticated call on the injected
 * request provider. It then copies the provider's error state, plus pagination for the paged list,
 * into the inherited BaseService properties for the caller to check afterwards.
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

namespace Jalvoria.Core.Services.Symptom
{
    public class SymptomService : BaseService, ISymptomService
    {
        // region Fields

        private readonly IRequestProvider _requestProvider;

        // region Constructors

        public SymptomService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserSymptoms(string keywords, 
                                                                               bool isCovid19,
                                                                               HealthRecordRelatedTo relatedTo,
                                                                               int pageNumber, 
                                                                               int pageSize = 20)
        {
            // relatedTo is sent by enum member name; an undefined value has no name and leaves the
            // parameter empty. isCovid19 prints as True or False, and with page 1 and the default
            // size the path ends /customlist/paged/1/20.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.SymptomEndpointBase
                       + string.Format("/userdata/customlist/paged/{0}/{1}", pageNumber, pageSize),

                Query = string.Format("keywords={0}&relatedTo={1}&isCovid19={2}", WebUtility.UrlEncode(keywords),
                                                                                  Enum.GetName(typeof(HealthRecordRelatedTo), relatedTo),
                                                                                  isCovid19)
            }.ToString();

            IEnumerable<CustomDataType1> trackers = await _requestProvider
                .GetAsync<IEnumerable<CustomDataType1>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            // Pagination data is copied here only, as this is the one paged call in the class.
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return trackers;
        }


       

        public async Task DeleteSymptom(string symptomId)
        {
            // The trimmed, encoded id is appended as a final path segment after the builder's
            // output; a null id throws on Trim.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.SymptomEndpointBase + "/userdata"
            }.ToString() + string.Format("/{0}", WebUtility.UrlEncode(symptomId.Trim()));

            await _requestProvider
                .DeleteAsync(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<List<UserSymptom>> GetSymptoms(string userConditionId, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            builder.Path = GlobalSetting.Instance.SymptomEndpointBase
                           + "/userdata/byconditionfilter";

            // This id-only query stands unless a date branch below replaces it in full.
            builder.Query = string.Format("userConditionId={0}", userConditionId.Trim());

            // A date is used only if it is neither null nor DateTime.MinValue. Both set go as
            // given, and a lone fromDate gets toDate set to the current local time. A lone toDate
            // (fromDate null) gets fromDate 1900-01-01, and any other mix keeps the id-only query.
            if (fromDate != null && fromDate != DateTime.MinValue && toDate != null && toDate != DateTime.MinValue)
            {
                // The invariant culture formats each DateTime as MM/dd/yyyy HH:mm:ss, so the 1900
                // floor renders 01/01/1900 00:00:00; these values are not passed through
                // UrlEncode.
                builder.Query = string.Format(CultureInfo.InvariantCulture, "userConditionId={0}&fromDate={1}&toDate={2}", userConditionId.Trim(), fromDate.Value, toDate.Value);
            }
            else if (fromDate != null && fromDate != DateTime.MinValue && toDate == null)
            {
                builder.Query = string.Format(CultureInfo.InvariantCulture, "userConditionId={0}&fromDate={1}&toDate={2}", userConditionId.Trim(), fromDate.Value, DateTime.Now);
            }
            else if (fromDate == null && toDate != null && toDate != DateTime.MinValue)
            {
                builder.Query = string.Format(CultureInfo.InvariantCulture, "userConditionId={0}&fromDate={1}&toDate={2}", userConditionId.Trim(), new DateTime(1900, 01, 01), toDate.Value);
            }

            string uri = builder.ToString();


            List<UserSymptom> userSymptoms = await _requestProvider
                .GetAsync<List<UserSymptom>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return userSymptoms;
        }

        public async Task<List<UserSymptom>> GetOtherSymptoms(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            builder.Path = GlobalSetting.Instance.SymptomEndpointBase
                           + "/userdata/otherbyfilter";

            // The same date rules apply but with no condition id. When no branch applies, as with
            // both dates null, Query is never set and the address has no query string.
            if (fromDate != null && fromDate != DateTime.MinValue && toDate != null && toDate != DateTime.MinValue)
            {
                builder.Query = string.Format(CultureInfo.InvariantCulture, "fromDate={0}&toDate={1}", fromDate.Value, toDate.Value);
            }
            else if (fromDate != null && fromDate != DateTime.MinValue && toDate == null)
            {
                builder.Query = string.Format(CultureInfo.InvariantCulture, "fromDate={0}&toDate={1}", fromDate.Value, DateTime.Now);
            }
            else if (fromDate == null && toDate != null && toDate != DateTime.MinValue)
            {
                builder.Query = string.Format(CultureInfo.InvariantCulture, "fromDate={0}&toDate={1}", new DateTime(1900, 01, 01), toDate.Value);
            }

            string uri = builder.ToString();


            List<UserSymptom> userSymptoms = await _requestProvider
                .GetAsync<List<UserSymptom>>(uri, HttpRequestAuthType.TokenBased);

            // Like the condition-filtered call, this one copies no pagination data.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return userSymptoms;
        }
    }
}
