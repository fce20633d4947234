/*
 * Declares the tracker service contract. It covers tracker categories, counts and the user's
 * tiles, searching and fetching trackers and entries, and managing tracker images. It also covers
 * posting overall health entries and enabling or resolving trackers by internal title.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;

namespace Jalvoria.Core.Services.Trackers
{
    public interface ITrackerService : IBaseService
    {
        //Tracker
        Task<List<TrackerCategory>> GetUserActiveTrackerCategories();
        Task<List<TrackerCategory>> GetTrackerCategories(string parentCategoryId = "");
        Task<List<TrackerCategoryCount>> GetTrackerCategoryCounts(string parentCategoryId = "");
        Task<List<TrackerTile>> GetUserTrackerTiles();
        Task<SuccessStatus> UpdateTrackerStatus(TrackerStatus trackerStatus);
        Task<List<Tracker>> GetTrackerByCategory(string keywords, string trackerCategoryId, int pageNumber, int pageSize);
        /// <summary>
        /// Uses the same keyword and category filter as GetTrackerByCategory, but takes no page
        /// number or size.
        /// </summary>
        Task<List<Tracker>> SearchTracker(string keywords, string trackerCategoryId);
        Task<TrackerInfo> GetTracker(string trackerId);
        Task<TrackerEntry> GetTrackerEntry(string trackerId, string entryId);
        Task<TrackerImage> GetTrackerImage();
        Task<TrackerImageUploadSuccess> UploadTrackerImage(TrackerImage trackerImage);
        /// <summary>
        /// Images are uploaded as a TrackerImage object but deleted by their URL string.
        /// </summary>
        Task DeleteTrackerImage(string imageUrl);
        Task<SuccessStatus> PostOverallHealth(UserOverallHealthEntryInput entry);
        Task<SuccessStatus> EnableAllCovid19Trackers();
        /// <summary>
        /// Both title-based lookups take the internal title string rather than a tracker id.
        /// </summary>
        Task<EntityId> GetTrackerIdByInternalTitle(string internalTitle);
        Task<TrackerAvailability> GetTrackerAvailability(string internalTitle);
        Task DeleteTrackerDraft(string trackerId);
    }
}
