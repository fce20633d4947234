/*
 * UserOverallHealthEntryInput holds one integer overall-health value together with the date it was
 * recorded.
 */
using System;

namespace Jalvoria.Core.Models.Trackers
{
    public class UserOverallHealthEntryInput
    {
        public UserOverallHealthEntryInput()
        {

        }

        public DateTime RecordDate { get; set; }
        public int Value { get; set; }
    }
}
