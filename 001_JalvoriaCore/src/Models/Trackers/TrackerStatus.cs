/*
 * TrackerStatus pairs a tracker id, empty by default, with an active flag that starts as false.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerStatus
    {
        public TrackerStatus()
        {
            trackerId = string.Empty;
            isActive = false;
        }

        public string trackerId { get; set; }
        public bool isActive { get; set; }
    }
}
