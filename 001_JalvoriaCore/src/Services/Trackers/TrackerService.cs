/*
 * Client for the tracker API. It covers categories and their counts, the user's tiles, paged and
 * unpaged tracker search, single trackers and entries, tracker images, status updates,
 * overall-health posts and draft deletion. Every method builds its address from GlobalSetting's
 * API endpoint and tracker base path with UriBuilder and makes one token-authenticated call on the
 * injected request provider. It then copies the provider's HasError and Error into the inherited
 * BaseService properties; GetTrackerByCategory alone also copies pagination. Callers read HasError
 * after each awaited call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Services.RequestProvider;

namespace Jalvoria.Core.Services.Trackers
{
    /// <summary>
    /// Tracker service,
    /// for all tracker related services
    /// </summary>
    public class TrackerService : BaseService, ITrackerService
    {
        // region Fields

        private readonly IRequestProvider _requestProvider;

        // region Constructors

        public TrackerService(IRequestProvider requestProvider)
        {
            // Every request, and the error state copied after it, goes through this one provider.
            _requestProvider = requestProvider;
        }

        // region Methods

        public async Task<List<TrackerCategory>> GetUserActiveTrackerCategories()
        {
            // Fixed address with no query string; nothing identifies the user beyond the
            // token-based authentication.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase + "/categories/useractivetrackercategories"
            }.ToString();

            List<TrackerCategory> trackerCategories = await _requestProvider
                                                                 .GetAsync<List<TrackerCategory>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            // The list is returned whatever HasError says, so the caller must check the flag
            // itself.
            return trackerCategories;
        }


        /// <summary>
        /// Get tracker categories
        /// </summary>
        /// <param name="parentCategoryId">(optional) get the category under the specified parent category id</param>
        public async Task<List<TrackerCategory>> GetTrackerCategories(string parentCategoryId="")
        {

            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase + "/categories/all";

            // A null, empty or whitespace parentCategoryId leaves the query unset, so
            // /categories/all is requested unfiltered. Otherwise the trimmed id is encoded, e.g. "
            // 7 " becomes parentCategoryId=7.
            if (!string.IsNullOrWhiteSpace(parentCategoryId))
            {
                builder.Query = string.Format("parentCategoryId={0}"                                , WebUtility.UrlEncode(parentCategoryId.Trim()));               
            }

            string uri = builder.ToString();

            List<TrackerCategory> trackerCategories = await _requestProvider
                                                                 .GetAsync<List<TrackerCategory>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return trackerCategories;
        }

        /// <summary>
        /// Get the count of all trackers grouping by tracker category  
        /// </summary>
        /// <param name="parentCategoryId">(optional) get the category under the specified parent category id</param>
        public async Task<List<TrackerCategoryCount>> GetTrackerCategoryCounts(string parentCategoryId = "")
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            builder.Path = GlobalSetting.Instance.TrackerEndpointBase + "/categories/counts";

            // The same rule as GetTrackerCategories applies: a blank id means no parentCategoryId
            // filter on the counts request.
            if (!string.IsNullOrWhiteSpace(parentCategoryId))
            {
                builder.Query = string.Format("parentCategoryId={0}", WebUtility.UrlEncode(parentCategoryId.Trim()));
            }

            string uri = builder.ToString();


            List<TrackerCategoryCount> trackerCategoryCounts = await _requestProvider
                                                                       .GetAsync<List<TrackerCategoryCount>>(uri, HttpRequestAuthType.TokenBased);


            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerCategoryCounts;
        }

        /// <summary>
        /// Get user's tracker health records
        /// </summary>
        public async Task<List<TrackerTile>> GetUserTrackerTiles()
        {
            // A single GET on /userdata/tiles; no query or paging parameters are sent.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/userdata/tiles"
            }.ToString();

            List<TrackerTile> trackerTiles = await _requestProvider.GetAsync<List<TrackerTile>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerTiles;
        }

        /// <summary>
        /// Get the trackers by category
        /// </summary>
        public async Task<List<Tracker>> GetTrackerByCategory(string keywords, string trackerCategoryId, int pageNumber, int pageSize)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            // Page number and size are written into the path as given, so page 3 with size 20
            // gives /search/paged/3/20. There is no range check, so zero or negative values reach
            // the server unchanged.
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                           + string.Format("/search/paged/{0}/{1}",pageNumber,pageSize);

            // Keywords are added only when not blank and are encoded untrimmed, so surrounding
            // spaces survive as '+'.
            if (!string.IsNullOrWhiteSpace(keywords))
            {
                builder.Query = string.Format("keywords={0}", WebUtility.UrlEncode(keywords));
            }

            if (!string.IsNullOrWhiteSpace(trackerCategoryId))
            {
                string categoryQuery = string.Format("trackerCategoryId={0}", WebUtility.UrlEncode(trackerCategoryId.Trim()));
                // The Query getter returns text with a leading '?', and the setter supplies its
                // own '?', so it is stripped before appending. Keywords "a" plus category "c1"
                // give keywords=a&trackerCategoryId=c1, and the category alone gives
                // trackerCategoryId=c1.
                builder.Query = string.IsNullOrEmpty(builder.Query) ? categoryQuery : builder.Query.TrimStart('?') + "&" + categoryQuery;
            }

            string uri = builder.ToString();

            List<Tracker> trackers = await _requestProvider
                .GetAsync<List<Tracker>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            // Only this method copies pagination, which the caller needs to page through search
            // results.
            HasPagination = _requestProvider.HasPagination;
            PaginationInfo = _requestProvider.PaginationInfo;

            return trackers;
        }

        public async Task<SuccessStatus> UpdateTrackerStatus(TrackerStatus trackerStatus)
        {
            // The tracker id and flag travel in the query, and isActive prints as True or False.
            // trackerStatus and its trackerId must be non-null because Trim is called.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/userdata/status",
                Query = string.Format("trackerId={0}&isActive={1}", WebUtility.UrlEncode(trackerStatus.trackerId.Trim()), trackerStatus.isActive)
            }.ToString();

            // The POST body is an empty string; the first type argument is the expected reply
            // type, the second the body type.
            SuccessStatus successStatus = await _requestProvider
                                             .PostAsync<SuccessStatus, string>(uri, 
                                                                               string.Empty, 
                                                                               HttpRequestAuthType.TokenBased);


            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return successStatus;
        }

        public async Task<List<Tracker>> SearchTracker(string keywords, string trackerCategoryId)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);

            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/search";

            // Keywords are always sent and trimmed, so null keywords throw. The category is added
            // only when not blank, giving keywords=x&trackerCategoryId=y or keywords=x alone.
            if (!string.IsNullOrWhiteSpace(trackerCategoryId))
            {
                builder.Query = string.Format("keywords={0}&trackerCategoryId={1}", WebUtility.UrlEncode(keywords.Trim()),
                                                                                      WebUtility.UrlEncode(trackerCategoryId.Trim()));
            }
            else
            {
                builder.Query = string.Format("keywords={0}", WebUtility.UrlEncode(keywords.Trim()));
            }

            string uri = builder.ToString();

            List<Tracker> trackers = await _requestProvider
                .GetAsync<List<Tracker>>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackers;
        }

        public async Task<TrackerInfo> GetTracker(string trackerId)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/tracker-info";
            // The trimmed, encoded id goes in the query rather than the path; a null id throws on
            // Trim.
            builder.Query = string.Format("trackerId={0}", WebUtility.UrlEncode(trackerId.Trim()));

            string uri = builder.ToString();

            TrackerInfo trackerInfo = await _requestProvider.GetAsync<TrackerInfo>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerInfo;
        }

        public async Task<TrackerEntry> GetTrackerEntry(string trackerId, string entryId)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/tracker-entry";
            // Both ids are trimmed and encoded as separate query parameters, and both must be
            // non-null.
            builder.Query = string.Format("trackerId={0}&entryId={1}", WebUtility.UrlEncode(trackerId.Trim()), 
                                                                       WebUtility.UrlEncode(entryId.Trim()));

            string uri = builder.ToString();

            TrackerEntry trackerEntry = await _requestProvider.GetAsync<TrackerEntry>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerEntry;
        }

        public async Task<TrackerImage> GetTrackerImage()
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // No parameters are sent; the single reply is read as a TrackerImage.
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/trackerimage";  

            string uri = builder.ToString();

            TrackerImage trackerImage = await _requestProvider.GetAsync<TrackerImage>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerImage;
        }

        public async Task<TrackerAvailability> GetTrackerAvailability(string internalTitle)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/tracker/trackerAvailability";
            // The title is trimmed and encoded, so inner spaces become '+', and a null title
            // throws before any request.
            builder.Query = string.Format("internalTitle={0}", WebUtility.UrlEncode(internalTitle.Trim()));

            string uri = builder.ToString();

            TrackerAvailability trackerAvailability = await _requestProvider.GetAsync<TrackerAvailability>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerAvailability;
        }

        public async Task<EntityId> GetTrackerIdByInternalTitle(string internalTitle)
        {
            UriBuilder builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.TrackerEndpointBase
                            + "/tracker/trackeridbyinternaltitle";
            // This is the same title lookup as GetTrackerAvailability but on a different path, and
            // the reply is read as an EntityId.
            builder.Query = string.Format("internalTitle={0}", WebUtility.UrlEncode(internalTitle.Trim()));

            string uri = builder.ToString();

            EntityId entityId = await _requestProvider.GetAsync<EntityId>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return entityId;
        }

        public async Task<TrackerImageUploadSuccess> UploadTrackerImage(TrackerImage trackerImage)
        {
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/userdata/upload-tracker-image"
            }.ToString();

            // The whole TrackerImage object is the POST body; its serialization is left to the
            // provider.
            TrackerImageUploadSuccess trackerImageUploadSuccess = await _requestProvider
                                                .PostAsync<TrackerImageUploadSuccess, TrackerImage>(uri,
                                                                                              trackerImage,
                                                                                              HttpRequestAuthType.TokenBased);


            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return trackerImageUploadSuccess;
        }


        public async Task DeleteTrackerImage(string imageUrl)
        {
            // The image URL is itself encoded as a query value. Its ':', '/', '?' and '&' become
            // %3A, %2F, %3F and %26, so they do not split this address's query.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/delete-tracker-image",
                Query = string.Format("imageUrl={0}", WebUtility.UrlEncode(imageUrl.Trim()))
            }.ToString();

            // Nothing is returned; the outcome is visible only in HasError and Error.
            await _requestProvider
                .DeleteAsync(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<SuccessStatus> PostOverallHealth(UserOverallHealthEntryInput entry)
        {
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/userdata/overall-health"
            }.ToString();


            // The entry object is posted as the body, and a SuccessStatus is read from the reply.
            SuccessStatus successStatus = await _requestProvider
                                                .PostAsync<SuccessStatus,UserOverallHealthEntryInput>(uri, 
                                                                                                      entry, 
                                                                                                      HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return successStatus;
        }

        public async Task<SuccessStatus> EnableAllCovid19Trackers()
        {
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint)
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/userdata/add-covid-19-trackers"
            }.ToString();


            // Sent as a GET with no body or parameters; only the path selects the operation.
            SuccessStatus successStatus = await _requestProvider
                                                .GetAsync<SuccessStatus>(uri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return successStatus;
        }

        public async Task DeleteTrackerDraft(string trackerId)
        {
            // The draft's id travels as a trimmed, encoded query parameter rather than a path
            // segment. Nothing is returned, so HasError and Error are the only outcome.
            string uri = new UriBuilder(GlobalSetting.Instance.APIEndpoint) 
            {
                Path = GlobalSetting.Instance.TrackerEndpointBase
                       + "/delete-tracker-draft",
                Query = string.Format("trackerId={0}",WebUtility.UrlEncode(trackerId.Trim()))
            }.ToString();

            await _requestProvider
                    .DeleteAsync(uri,
                                 HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }
    }
}
