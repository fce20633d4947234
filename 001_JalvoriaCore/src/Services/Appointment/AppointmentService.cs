/*
 * Lists and deletes appointments under the appointment base path, using token-based requests
 * through the shared request provider. The list call builds a paged path and a keyword query, and
 * adds an appointment date only when one is given. After awaiting, it copies error and pagination
 * state onto this service, while the delete call copies error state only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Appointment {
    public class AppointmentService : BaseService, IAppointmentService {

        private readonly IRequestProvider _requestProvider;

        #region Constructors
        public AppointmentService(IRequestProvider requestProvider) {
            _requestProvider = requestProvider;
        }
        #endregion

        #region Service Methods        
        public async Task<IEnumerable<CustomDataType1>> GetCustomAppointmentsList(string keywords, DateTime? appointmentDate, int pageNumber, int pageSize) {

            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // For example, pageNumber 1 and pageSize 10 give the base path plus
            // /userdata/customlist/paged/1/10.
            uri.Path = GlobalSetting.Instance.AppointmentEndpointBase + string.Format("/userdata/customlist/paged/{0}/{1}", pageNumber, pageSize);
            // The date passes through GetFormattedUTCDateTime before encoding; a null keywords
            // value encodes to null and renders as an empty keywords= parameter.
            if (appointmentDate.HasValue)
                uri.Query = string.Format("keywords={0}&appointmentDate={1}", WebUtility.UrlEncode(keywords), WebUtility.UrlEncode(appointmentDate.Value.GetFormattedUTCDateTime()));
            else
                uri.Query = string.Format("keywords={0}", WebUtility.UrlEncode(keywords));
            var endpoint = uri.ToString();
            var result = await _requestProvider.GetAsync<IEnumerable<CustomDataType1>>(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;
            return result;
        }

        public async Task DeleteAppointment(string appointmentId) {
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uri.Path = GlobalSetting.Instance.AppointmentEndpointBase + "/userdata";
            // The trimmed, encoded id is appended as its own path segment; a null id throws before
            // the request is sent.
            var endpoint = uri.ToString() + string.Format("/{0}", WebUtility.UrlEncode(appointmentId.Trim()));
            await _requestProvider.DeleteAsync(endpoint, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
        #endregion
    }
}
