/*
 * Records one event on a user's condition, linked by UserConditionId: a required EventId and
 * EventDate, an EventName, an optional ReasonId and notes, with CustomFields slots for the Event
 * and Reason objects.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserConditionEvent
    {
        public UserConditionEvent()
        {
            Id = string.Empty;
            // ReasonId, Notes and EventName start as empty strings, not null.
            ReasonId = string.Empty;
            Notes = string.Empty;
            EventName = string.Empty;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserConditionId { get; set; }
        [Required]
        public string EventId { get; set; }
        public string EventName { get; set; }
        [Required]
        public DateTime EventDate { get; set; }
        [DefaultValue("")]
        public string ReasonId { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        /// <summary>
        /// These timestamps can be set only from within the same assembly.
        /// </summary>
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserConditionEventCustomField CustomFields { get; set; }
    }
    public class UserConditionEventCustomField
    {
        public Event Event { get; set; }
        public Reason Reason { get; set; }

        public UserConditionEventCustomField() { }
    }
}
