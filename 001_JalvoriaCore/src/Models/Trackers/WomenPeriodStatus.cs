/*
 * WomenPeriodStatus holds current and upcoming status text with day counts stored as strings, a
 * flag for showing start, and the allowed and estimated input dates.
 */
using System;
using Jalvoria.Core.Helpers.Utility;

namespace Jalvoria.Core.Models.Trackers
{
    public class WomenPeriodStatus
    {
        public WomenPeriodStatus()
        {
            CurrentStatus = string.Empty;
            CurrentStatusDays = string.Empty;
            UpcomingStatus = string.Empty;
            UpcomingStatusDays = string.Empty;
            IsShowStart = false;
            EstimatedInputDate = DateTimeUtility.MinDate;
        }

        public string CurrentStatus { get; set; }
        public string CurrentStatusDays { get; set; }
        public string UpcomingStatus { get; set; }
        public string UpcomingStatusDays { get; set; }
        public bool IsShowStart { get; set; }
        /// <summary>
        /// The constructor does not set MaxInputDate or MinInputDate, so they keep DateTime's
        /// default. Only EstimatedInputDate starts at DateTimeUtility.MinDate.
        /// </summary>
        public DateTime MaxInputDate { get; set; }
        public DateTime MinInputDate { get; set; }
        public DateTime EstimatedInputDate { get; set; }
    }
}
