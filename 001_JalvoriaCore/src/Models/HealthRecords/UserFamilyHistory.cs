/*
 * Records a condition in a user's family: a required RelationshipId, ConditionId and Age, optional
 * notes, and CustomFields slots for the Condition and FamilyRelationship objects.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserFamilyHistory
    {
        public UserFamilyHistory()
        {
            Id = string.Empty;
            Notes = string.Empty;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserId { get; set; }
        [Required]
        public string RelationshipId { get; set; }
        /// <summary>
        /// Relationship is left out by serializers that honour IgnoreDataMember, while
        /// RelationshipId is kept.
        /// </summary>
        [IgnoreDataMember]
        public string Relationship { get; set; }
        [Required]
        public string ConditionId { get; set; }
        /// <summary>
        /// Age is not set by the constructor and starts at 0.
        /// </summary>
        [Required]
        public int Age { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public FamilyHistoryCustomField CustomFields { get; set; }
    }
    public class FamilyHistoryCustomField
    {
        public Condition Condition { get; set; }
        public FamilyRelationship FamilyRelationship { get; set; }

        public FamilyHistoryCustomField() { }
    }
}
