/*
 * UserSeverityTrackerEntry records a user's ratings for a severity tracker on a given date, with
 * one UserSeverityTrackerEntryItem per rated record.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Trackers
{
    public class UserSeverityTrackerEntry
    {
        public UserSeverityTrackerEntry()
        {
            Id = string.Empty;
            // DateTime.Now gives the local time at the moment the object is constructed.
            RecordDate = DateTime.Now;
            Items = new List<UserSeverityTrackerEntryItem>();
        }

        public string Id { get; set; }
        public string SeverityTrackerId { get; set; }
        public DateTime RecordDate { get; set; }
        public DateTime? LastUpdated { get; internal set; }
        public List<UserSeverityTrackerEntryItem> Items { get; set; }
    }

    public class UserSeverityTrackerEntryItem
    {
        public UserSeverityTrackerEntryItem()
        {
            RecordId = string.Empty;
            // -1 lies below SeverityTracker's default MinValue of 0, so an item left at its
            // default value falls outside the default scale.
            SeverityLevel = -1;
        }

        public string RecordId { get; set; }
        public int SeverityLevel { get; set; }
    }
}
