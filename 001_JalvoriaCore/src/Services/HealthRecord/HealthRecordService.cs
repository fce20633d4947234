/*
 * Each method sends one request to the configured API endpoint under the health-record base path
 * and returns what the server sends back. A method first builds its URI with UriBuilder, awaits
 * the matching GET, POST, PUT or DELETE on the injected request provider with token-based auth,
 * then copies the provider's HasError and Error onto this service before returning. Callers
 * therefore read the outcome on the service right after awaiting, because the next call made on
 * the same instance overwrites those values. The date-filtered reads share one three-branch rule
 * that turns optional from and to dates into a fromDate/toDate query. The condition and lab-result
 * reads can also append an id list to that query.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.HealthRecord
{
    /// <summary>
    /// Holds no state of its own apart from the provider; the HasError and Error it sets come from
    /// BaseService and reflect only the most recent completed request.
    /// </summary>
    public class HealthRecordService : BaseService, IHealthRecordService
    {
        /// <summary>
        /// Sole dependency: every method routes its request through this provider and then reads
        /// its HasError and Error, so those values must describe the call just awaited.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        public HealthRecordService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        #region GetMethods
        /// <summary>
        /// Description: To get the current and previous count details.
        /// </summary>
        /// <returns></returns>
        public async Task<HealthRecordCount> GetHealthRecordCount(DateTime date)
        {
            // The date goes through the shared UTC formatter and is then URL-encoded, so any
            // separators in the formatted value are sent as data rather than as query syntax.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "counts",
                Query = $"{"currentDateTime="}{WebUtility.UrlEncode(DateTimeUtility.GetFormattedUTCDateTime(date))}"
            }.ToString();

            var voucherCode = await _requestProvider.GetAsync<HealthRecordCount>(uri, HttpRequestAuthType.TokenBased);
            // Error state is copied only after the await finishes, replacing whatever an earlier
            // call on this instance left behind.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return voucherCode;
        }

        /// <summary>
        /// Description: To get the all the health record views by user.
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns>List</returns>
        public async Task<List<HealthRecordView>> GetHealthRecordViews(string keyword)
        {
            // keyword is trimmed before encoding, so a null keyword throws here before any request
            // is made; an empty or all-space keyword still sends "keyword=" with an empty value.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views/all",
                Query = $"{"keyword="}{WebUtility.UrlEncode(keyword.Trim())}"
            }.ToString();

            var requests = await _requestProvider.GetAsync<List<HealthRecordView>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return requests;
        }

        /// <summary>
        /// Description: To get the health record view for the viewId.
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns>HealthRecordView</returns>
        public async Task<HealthRecordView> GetHealthRecordView(string viewId)
        {
            // viewId is encoded as a path segment but not trimmed; WebUtility.UrlEncode returns
            // null for null input, which interpolates as empty, so the path then ends at "views/".
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views/" + $"{WebUtility.UrlEncode(viewId)}",
            }.ToString();

            var requests = await _requestProvider.GetAsync<HealthRecordView>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return requests;
        }

        /// <summary>
        /// Description: To update the health record view by user.
        /// </summary>
        /// <param name="healthRecordView"></param>
        /// <returns>SuccessStatus</returns>
        public async Task<SuccessStatus> UpdateHealthRecordView(HealthRecordView healthRecordView)
        {
            // Update sends a PUT to the bare "views" collection path, so the view is identified
            // only by the data inside the body, not by the URI.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views",
            }.ToString();

            var statusResult = await _requestProvider.PutAsync<SuccessStatus, HealthRecordView>(uri, healthRecordView, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return statusResult;
        }

        /// <summary>
        /// Description: To stop the health record sharing of sharing user.
        /// </summary>
        /// <param name="healthRecordView"></param>
        /// <returns>SuccessStatus</returns>
        public async Task<SuccessStatus> StopHealthRecordSharing(HealthRecordView healthRecordView)
        {
            // Stopping sharing is also a PUT that carries the whole view object, sent to its own
            // "views/stopsharing" path.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views/stopsharing"
            }.ToString();

            var statusResult = await _requestProvider.PutAsync<SuccessStatus, HealthRecordView>(uri, healthRecordView, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return statusResult;
        }

        /// <summary>
        /// Description: To create the health record view by user.
        /// </summary>
        /// <param name="healthRecordView"></param>
        /// <returns>SuccessStatus</returns>
        public async Task<SuccessStatus> CreateHealthRecordView(HealthRecordView healthRecordView)
        {
            // Create posts to the same "views" path that Update uses; only the HTTP verb, POST
            // rather than PUT, tells the two operations apart.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views"
            }.ToString();

            var statusResult = await _requestProvider.PostAsync<SuccessStatus, HealthRecordView>(uri, healthRecordView, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return statusResult;
        }

        /// <summary>
        /// Description: To delete the health record view by user.
        /// </summary>
        /// <param name="viewId"></param>
        public async Task DeleteHealthRecordView(string viewId)
        {
            // Unlike the single-view read, the id is trimmed before encoding, so surrounding
            // spaces are dropped, and a null id throws before the request is sent.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views/" + $"{WebUtility.UrlEncode(viewId.Trim())}",
            }.ToString();

            await _requestProvider.DeleteAsync(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        /// <summary>
        /// Description: To get the all the health record views by sharing user.
        /// </summary>
        /// <returns>List</returns>
        public async Task<List<HealthRecordView>> GetHealthRecordViewsSharedWithMe()
        {
            // Takes no parameters: which views are returned is decided by the token-based auth on
            // the request.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "viewssharedwithme/all",
            }.ToString();

            var requests = await _requestProvider.GetAsync<List<HealthRecordView>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return requests;
        }

        /// <summary>
        /// Description: To check whether user has timeline
        /// </summary>
        /// <returns></returns>
        public async Task<BooleanResult> HasTimeline()
        {
            // The answer arrives wrapped in a BooleanResult; when the request fails, callers
            // should check HasError rather than trust this value.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "has-timeline",
            }.ToString();

            var hasTimeline = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return hasTimeline;
        }

        /// <summary>
        /// Description: To get the health record details for a specific view
        /// </summary>
        /// <param name="viewId">Id of the selected view</param>
        /// <returns>HealthRecordViewDetailUserData</returns>
        public async Task<HealthRecordViewDetailUserData> GetHealthRecordDetailUserData(string viewId)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "viewdetail/userdata";
            // viewId is optional: for null, empty or whitespace the query is left unset, so the
            // request goes out with no viewId at all.
            if (!string.IsNullOrWhiteSpace(viewId))
            {
                // Trimmed, then encoded, so a value such as " abc " is sent as viewId=abc.
                uriBuilder.Query = $"{"viewId="}{WebUtility.UrlEncode(viewId.Trim())}";
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<HealthRecordViewDetailUserData>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }


        /// <summary>
        /// Description: To get upcoming appointments, optionally filtered by from date and to date.
        /// </summary>
        /// <returns>List UserAppointment</returns>
        public async Task<List<UserAppointment>> GetHealthRecordUpcomingAppointments(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "appointments";
            // Both dates present and neither equal to DateTime.MinValue: the range is sent exactly
            // as given. MinValue is treated the same as a missing date by every branch.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                // FormattableString.Invariant formats the dates with the invariant culture
                // (month/day/year then time), so the query text does not change with the device's
                // regional settings.
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                // Only fromDate given: the open end is filled with DateTime.Now, the device's
                // local time at the moment of the call, not a UTC value.
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                // Only toDate given: the open start is filled with a fixed early lower bound, so
                // the server still receives both ends of the range.
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            // No branch matched, for example both dates null, or fromDate set while toDate is
            // DateTime.MinValue. In that case Query stays empty and the request carries no date
            // filter at all.
            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserAppointment>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  major events, optionally filtered by from date and to date.
        /// </summary>
        /// <returns>List UserMajorEvent</returns>
        public async Task<List<UserMajorEvent>> GetHealthRecordMajorEvents(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "majorevents";
            // Same three-branch date rule as the appointments read, applied here to the
            // major-events path.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                // As with appointments, a missing start becomes the fixed lower bound while the
                // given end date is kept as it is.
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserMajorEvent>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  allergies, optionally filtered by from date and to date.
        /// </summary>
        /// <returns>List UserAllergy</returns>
        public async Task<List<UserAllergy>> GetHealthRecordAllergies(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "allergies";
            // Same three-branch date rule again; if none of the branches match, the allergies
            // request goes out unfiltered.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserAllergy>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  user conditions, optionally filtered by from date and to date.
        /// </summary>
        /// <param name="selectedConditionIds">string</param>
        /// <param name="fromDate">date that is nullable</param>
        /// <param name="toDate">date that is nullable</param>
        /// <returns>List UserCondition</returns>
        public async Task<List<UserCondition>> GetHealthRecordConditions(string selectedConditionIds, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "conditions";
            // The date query is built first so the condition-id filter below can be appended to
            // it.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            // A blank or whitespace id list adds nothing, so the request is filtered only by
            // dates, or not filtered at all.
            if (!string.IsNullOrWhiteSpace(selectedConditionIds))
            {
                // UriBuilder.Query returns its text with a leading '?' once set; trimming it keeps
                // a single '?' when the combined string is assigned back.
                var existingQuery = uriBuilder.Query.TrimStart('?');
                // "&" is added only when a date query already exists. For example
                // "?fromDate=A&toDate=B" with ids "1,2" becomes
                // "fromDate=A&toDate=B&selectedConditionIds=1,2", while with no dates it becomes
                // just "selectedConditionIds=1,2". The ids are trimmed but not encoded, so they
                // are sent as the caller formatted them.
                uriBuilder.Query = $"{existingQuery}{(existingQuery.Length > 0 ? "&" : "")}{"selectedConditionIds="}{selectedConditionIds.Trim()}";
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserCondition>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  user medicines, optionally filtered by from date and to date.
        /// </summary>
        /// <param name="fromDate">date that is nullable</param>
        /// <param name="toDate">date that is nullable</param>
        /// <returns>List UserMedicine</returns>
        public async Task<List<UserMedicine>> GetHealthRecordMedicines(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "medicines";
            // Same three-branch date rule as the appointments read, applied to medicines.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                // An open end date is taken from the device clock at call time, so two calls made
                // moments apart can send different toDate values.
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserMedicine>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  user immunisation, optionally filtered by from date and to date.
        /// </summary>
        /// <param name="fromDate">date that is nullable</param>
        /// <param name="toDate">date that is nullable</param>
        /// <returns>List UserImmunisation</returns>
        public async Task<List<UserImmunisation>> GetHealthRecordImmunisations(DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "immunisations";
            // Same three-branch date rule, applied to immunisations; DateTime.MinValue in either
            // argument counts as unset.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserImmunisation>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get  user family history
        /// </summary>
        /// <returns>List UserFamilyHistory</returns>
        public async Task<List<UserFamilyHistory>> GetHealthRecordFamilyHistory()
        {
            // Family history takes no filter, so the whole list is requested every time.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "familyhistory",
            }.ToString();
            var resultsData = await _requestProvider.GetAsync<List<UserFamilyHistory>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get user lab tests, optionally filtered by from date and to date.
        /// </summary>
        /// <param name="cateogryIds"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns>List UserLabTest</returns>
        public async Task<List<UserLabTest>> GetHealthRecordLabResults(string cateogryIds, DateTime? fromDate = null, DateTime? toDate = null)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "LabResults";
            // Same three-branch date rule; the category filter is appended to it below.
            if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{toDate.Value}");
            } else if (fromDate != null && fromDate.HasValue && fromDate != DateTime.MinValue && toDate == null && !toDate.HasValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{fromDate.Value}{"&toDate="}{DateTime.Now}");
            }  else if (fromDate == null && !fromDate.HasValue && toDate != null && toDate.HasValue && toDate != DateTime.MinValue)
            {
                uriBuilder.Query = FormattableString.Invariant($"{"fromDate="}{new DateTime(1900, 1, 1)}{"&toDate="}{toDate.Value}");
            }

            // The parameter cateogryIds is sent under the query name selectedCategoryIds, and it
            // is skipped when it is null or whitespace.
            if (!string.IsNullOrWhiteSpace(cateogryIds))
            {
                // The leading '?' is removed for the same reason as in the conditions query, so
                // the reassigned query does not begin with a doubled '?'.
                var existingQuery = uriBuilder.Query.TrimStart('?');
                // The separator depends on whether a date range was already written; the ids are
                // trimmed but not URL-encoded.
                uriBuilder.Query = $"{existingQuery}{(existingQuery.Length > 0 ? "&" : "")}{"selectedCategoryIds="}{cateogryIds.Trim()}";
            }

            var uri = uriBuilder.ToString();

            var resultsData = await _requestProvider.GetAsync<List<UserLabTest>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }

        /// <summary>
        /// Description: To get user timeline
        /// </summary>
        /// <param name="pageNo">the requested page number paginated list</param>
        /// <param name="pageSize">the requested page size</param>
        /// <param name="timelineFilter">Additional filter of object</param>
        /// <returns>List Timeline</returns>
        public async Task<List<Timeline>> GetHealthRecordTimeline(int pageNo, int pageSize,
            TimelineFilter timelineFilter)
        {
            // Paging travels in the query string, for example pageNo=2&pageSize=20, while the
            // filter object travels in the body; neither number is checked here, so zero or
            // negative values go to the server as given.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "timeline",
                Query = $"{"pageNo="}{pageNo}{"&pageSize="}{pageSize}"
            }.ToString();
            // A POST is used for this read so that the TimelineFilter can be sent as a request
            // body; the result is deserialized as a list of Timeline.
            var resultsData = await _requestProvider.PostAsync<List<Timeline>, TimelineFilter>(uri, timelineFilter, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return resultsData;
        }


        /// <summary>
        /// Description: To get the all the health record views simple format by user.
        /// </summary>
        /// <returns>List</returns>
        public async Task<List<HealthRecordViewSimple>> GetHealthRecordSimpleViews()
        {
            // Returns the list in its simple shape from the "views-simple/all" path, which sits
            // alongside the full "views/all" read.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views-simple/all",
            }.ToString();

            var requests = await _requestProvider.GetAsync<List<HealthRecordViewSimple>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return requests;
        }

        /// <summary>
        /// Description: To get the health record view in simple format for the viewId by user.
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns>HealthRecordViewSimple</returns>
        public async Task<HealthRecordViewSimple> GetHealthRecordSimpleViewById(string viewId)
        {
            // As with the full view read, the id is encoded but not trimmed, so surrounding spaces
            // become part of the requested path.
            var uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.HealthRecordEndpointBase + "/" + "views-simple/" + $"{WebUtility.UrlEncode(viewId)}",
            }.ToString();

            var requests = await _requestProvider.GetAsync<HealthRecordViewSimple>(uri, HttpRequestAuthType.TokenBased);
            // Error state is mirrored here as in every other method, so a null result should be
            // read together with HasError.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return requests;

        }
        #endregion
    }
}
