/*
 * Records one appointment for a user: a required Title and AppointmentDate, optional links to a
 * user condition or allergy by Id, visit type, clinic, specialist, procedure, length of stay, two
 * optional alert times, notes, an image URL, a reminder flag and things to take.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserAppointment
    {
        public UserAppointment()
        {
            // Title is not assigned here, so it starts null and fails its Required check until
            // set.
            Id = string.Empty;
            UserConditionId = string.Empty;
            UserAllergyId = string.Empty;
            VisitType = VisitType.None;
            ClinicName = string.Empty;
            SpecialistName = string.Empty;
            StayInDays = 0;
            ServiceVisitedId = string.Empty;
            Notes = string.Empty;
            RemindMe = false;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserId { get; set; }
        [DefaultValue("")]
        public string UserConditionId { get; set; }
        [DefaultValue("")]
        public string UserAllergyId { get; set; }
        [Required]
        public string Title { get; set; }
        [DefaultValue(VisitType.None)]
        public VisitType VisitType { get; set; }
        [Required]
        public DateTime AppointmentDate { get; set; }
        /// <summary>
        /// Both alert times are nullable and start unset.
        /// </summary>
        public DateTime? FirstAlertAt { get; set; }
        public DateTime? SecondAlertAt { get; set; }
        [DefaultValue("")]
        public string ClinicName { get; set; }
        [DefaultValue("")]
        public string SpecialistName { get; set; }
        /// <summary>
        /// ProcedureId, ImageUrl and ThingsToTake carry DefaultValue("") but the constructor skips
        /// them, so they start null, not empty.
        /// </summary>
        [DefaultValue("")]
        public string ProcedureId { get; set; }
        [DefaultValue(0)]
        public int StayInDays { get; set; }
        [DefaultValue("")]
        public string ServiceVisitedId { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        [DefaultValue("")]
        public string ImageUrl { get; set; }
        [DefaultValue(false)]
        public bool RemindMe { get; set; }
        [DefaultValue("")]
        public string ThingsToTake { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
    }
}
