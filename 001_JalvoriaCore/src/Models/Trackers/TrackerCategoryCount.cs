/*
 * TrackerCategoryCount holds, for one category id, its tracker count, the user's active tracker
 * count and its subcategory count.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerCategoryCount
    {
        public TrackerCategoryCount() { }

        public string TrackerCategoryId { get; set; }
        public int CategoryTrackersCount { get; set; }
        public int UserActiveTrackersCount { get; set; }
        public int SubCategoriesCount { get; set; }
    }
}
