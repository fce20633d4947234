/*
 * UserTrackerEntry ties a tracker id and an optional record date to a QuestionResponseCollection,
 * which starts as null.
 */
using System;

namespace Jalvoria.Core.Models.Trackers
{
    public class UserTrackerEntry
    {
        public UserTrackerEntry()
        {

        }

        public string Id { get; set; }
        public string TrackerId { get; set; }
        public DateTime? RecordDate { get; set; }
        public QuestionResponseCollection Responses { get; set; }
    }
}
