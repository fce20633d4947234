/*
 * TrackerEntry holds a single flag saying whether the entry can be edited.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerEntry
    {
        public TrackerEntry()
        {

        }

        public bool CanEdit { get; set; }
    }
}
