/*
 * Records one condition a user has: the required ConditionId with a ConditionName, start date,
 * ongoing and main-condition flags, severity tracking state, who diagnosed it, a country, a list
 * of UserConditionEvent entries and notes. CustomFields gives slots for the Condition, the
 * RecommendedBy matching DiagnosedById and the Country.
 */
using Jalvoria.Core.Models.Users;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserCondition
    {
        public UserCondition()
        {
            Id = string.Empty;
            IsMainCondition = false;
            DiagnosedById = string.Empty;
            CountryId = string.Empty;
            Notes = string.Empty;
            IsTrackSeverity = false;
            // -1 lies outside the 1 to 10 range of UserConditionSeverity.SeverityLevel, so it
            // cannot be mistaken for a recorded level.
            LatestSeverity = -1;
            ConditionName = string.Empty;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserId { get; set; }
        public bool IsOnGoing { get; set; }
        public int LatestSeverity { get; set; }
        public string ConditionName { get; set; }
        public DateTime LatestSeverityDate { get; set; }
        public bool IsTrackSeverity { get; set; }
        public DateTime? StartDate { get; set; }
        [DefaultValue(false)]
        public bool IsMainCondition { get; set; }
        [Required]
        public string ConditionId { get; set; }
        [DefaultValue("")]
        public string DiagnosedById { get; set; }
        [DefaultValue("")]
        public string CountryId { get; set; }
        /// <summary>
        /// The constructor does not create Events, so it stays null until assigned.
        /// </summary>
        public List<UserConditionEvent> Events { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserConditionCustomField CustomFields { get; set; }
    }

    public class UserConditionCustomField
    {
        public Condition Condition { get; set; }
        public RecommendedBy DiagnosedBy { get; set; }
        public Country Country { get; set; }

        public UserConditionCustomField() { }
    }
}
