/*
 * Tracker describes one tracker with a display icon and logo plus enabled and device flags.
 * TrackerAvailability pairs a tracker id, empty by default, with an availability flag.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class Tracker
    {
        public Tracker() { }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string DeviceLogo { get; set; }
        public bool Enabled { get; set; }
        public bool IsDevice { get; set; }
    }

    public class TrackerAvailability
    {
        public string TrackerId { get; set; } = string.Empty;
        public bool Availability { get; set; }
    }
}
