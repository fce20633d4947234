/*
 * Records one event on a user's medicine, linked by UserMedicineId: a required EventId and
 * EventDate, an EventName, an optional ReasonId, notes and a UserMedicineDosage in Dosage, with
 * CustomFields slots for the Event and Reason objects.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserMedicineEvent
    {
        public UserMedicineEvent()
        {
            Id = string.Empty;
            ReasonId = string.Empty;
            Notes = string.Empty;
            EventName = string.Empty;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserMedicineId { get; set; }
        [Required]
        public string EventId { get; set; }
        public string EventName { get; set; }
        [Required]
        public DateTime EventDate { get; set; }
        /// <summary>
        /// Dosage is not created by the constructor, so it is null until assigned;
        /// UserMedicineDosage points back here through UserMedicineEventId.
        /// </summary>
        public UserMedicineDosage Dosage { get; set; }
        [DefaultValue("")]
        public string ReasonId { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserMedicineEventCustomField CustomFields { get; set; }
    }

    public class UserMedicineEventCustomField
    {
        public Event Event { get; set; }
        public Reason Reason { get; set; }

        public UserMedicineEventCustomField() { }
    }
}
