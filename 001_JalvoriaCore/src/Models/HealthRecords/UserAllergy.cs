/*
 * Records one allergy a user has: the required AllergyId with an AllergyName, start date,
 * reaction, ongoing flag, severity tracking state, a list of UserAllergyEvent entries and notes.
 * CustomFields gives a slot for the full Allergy object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserAllergy
    {
        public UserAllergy()
        {
            Id = string.Empty;
            AllergicReaction = string.Empty;
            Notes = string.Empty;
            IsTrackSeverity = false;
            // -1 lies outside the 1 to 10 range allowed for UserAllergySeverity.SeverityLevel, so
            // it cannot match a recorded level.
            LatestSeverity = -1;
            AllergyName = string.Empty;
        }

        public string Id { get; set; }
        /// <summary>
        /// Serializers that honour IgnoreDataMember leave UserId out.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }
        [Required]
        public string AllergyId { get; set; }
        public string AllergyName { get; set; }
        public DateTime? StartDate { get; set; }
        [DefaultValue("")]
        public string AllergicReaction { get; set; }
        public bool IsOnGoing { get; set; }
        public int LatestSeverity { get; set; }
        public DateTime LatestSeverityDate { get; set; }
        public bool IsTrackSeverity { get; set; }
        public List<UserAllergyEvent> Events { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        /// <summary>
        /// Only code in the same assembly can set these timestamps; Events above is not created by
        /// the constructor and starts null.
        /// </summary>
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserAllergyCustomField CustomFields { get; set; }
    }
    public class UserAllergyCustomField
    {
        public Allergy Allergy { get; set; }

        public UserAllergyCustomField() { }
    }
}
