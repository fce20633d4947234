/*
 * Records a notable event for a user with a date, title and description, typed by EventType, and
 * optionally pointing to another record through RelatedToId, RelatedToName and RelatedToType.
 * CustomFields has one slot, an Allergy.
 */
using Jalvoria.Core.Helpers.Utility;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserMajorEvent
    {
        public UserMajorEvent()
        {
            Id = string.Empty;
            // EventDate starts at DateTimeUtility.MinDate and both MedicalHistoryType fields at
            // None.
            EventDate = DateTimeUtility.MinDate;
            Title = string.Empty;
            Description = string.Empty;
            RelatedToId = string.Empty;
            RelatedToName = string.Empty;
            RelatedToType = MedicalHistoryType.None;
            EventType = MedicalHistoryType.None;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserId { get; set; }
        public DateTime EventDate { get; set; }
        [DefaultValue("")]
        public string Title { get; set; }
        [DefaultValue("")]
        public string Description { get; set; }
        /// <summary>
        /// RelatedToId starts empty; read it together with RelatedToType, which gives the
        /// MedicalHistoryType of the linked record.
        /// </summary>
        [DefaultValue("")]
        public string RelatedToId { get; set; }
        [DefaultValue("")]
        public string RelatedToName { get; set; }
        public MedicalHistoryType RelatedToType { get; set; }
        public MedicalHistoryType EventType { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserCustomFieldMajorEvent CustomFields { get; set; }
    }

    public class UserCustomFieldMajorEvent
    {
        public Allergy Allergy { get; set; }

        public UserCustomFieldMajorEvent() { }
    }
}
