/*
 * Lists and deletes a user's custom medicine entries through MedicineEndpointBase with token-based
 * auth. The list call is paged and copies pagination state as well as the error state from the
 * request provider into the inherited BaseService properties. The delete call copies only the
 * error state and returns nothing, so callers learn of a failure from HasError.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Medicine
{
    public class MedicineService : BaseService, IMedicineService
    {
        private readonly IRequestProvider _requestProvider;

        public MedicineService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<IEnumerable<CustomDataType1>> GetCustomUserMedicines(string keywords, HealthRecordRelatedTo relatedTo, int pageNumber, int pageSize)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.MedicineEndpointBase + $"/userdata/customlist/paged/{pageNumber}/{pageSize}";
            // Enum.GetName writes the member name, e.g. "Self" rather than its number; for an
            // undefined value it returns null, which leaves "relatedTo=" empty. A null keywords
            // becomes "keywords=", because WebUtility.UrlEncode returns null.
            builder.Query = $"keywords={WebUtility.UrlEncode(keywords)}&relatedTo={Enum.GetName(typeof(HealthRecordRelatedTo), relatedTo)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return results;
        }

        public async Task DeleteMedicine(string medicineId)
        {
            var fullUri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            fullUri.Path = GlobalSetting.Instance.MedicineEndpointBase + "/userdata";

            // The id is trimmed and encoded, then appended after the builder's string. It must not
            // be null.
            var requestUri = fullUri.ToString() + $"/{WebUtility.UrlEncode(medicineId.Trim())}";
            await _requestProvider.DeleteAsync(requestUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
