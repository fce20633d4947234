/*
 * TrackerCategory holds a category's id, name, description and icon, none of them set by default.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerCategory
    {
        public TrackerCategory() { }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
    }
}
