/*
 * SeverityTracker defines a severity scale and the items rated on it. The items sit in active and
 * hidden SeverityTrackerGroup lists, and each group holds SeverityTrackerItem entries.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
    public class SeverityTracker
    {
        public SeverityTracker()
        {
            // Id starts as the string form of Guid.Empty rather than an empty string, and
            // SeverityTrackerGroup does the same.
            Id = Guid.Empty.ToString();
            Name = string.Empty;
            ActiveItems = new List<SeverityTrackerGroup>();
            HiddenItems = new List<SeverityTrackerGroup>();
            // MinValue and MaxValue bound the scale, and MinLabel and MaxLabel name its two ends.
            MinValue = 0;
            MaxValue = 10;
            MinLabel = "None";
            MaxLabel = "Severe";
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public string MinLabel { get; set; }
        public string MaxLabel { get; set; }
        public List<SeverityTrackerGroup> ActiveItems { get; set; }
        public List<SeverityTrackerGroup> HiddenItems { get; set; }
    }

    public class SeverityTrackerGroup
    {
        public SeverityTrackerGroup()
        {
            Id = Guid.Empty.ToString();
            Name = string.Empty;
            Items = new List<SeverityTrackerItem>();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public List<SeverityTrackerItem> Items { get; set; }
    }

    public class SeverityTrackerItem
    {
        public SeverityTrackerItem()
        {

        }

        /// <summary>
        /// The constructor does not set RecordId or Name, so both stay null until assigned.
        /// </summary>
        public string RecordId { get; set; }
        public string Name { get; set; }
    }
}
