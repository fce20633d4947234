/*
 * Stores one severity reading for a user condition: a required UserConditionId, a level from 1 to
 * 10 and a RecordDate, plus a CustomFields slot for the UserCondition itself.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserConditionSeverity
    {
        public UserConditionSeverity()
        {
            Id = string.Empty;
            // 1 is the lowest level Range(1, 10) accepts, so a new object passes that check.
            SeverityLevel = 1;
        }

        public string Id { get; set; }
        [Required]
        public string UserConditionId { get; set; }
        [Required]
        [Range(1, 10)]
        public int SeverityLevel { get; set; }
        [Required]
        public DateTime RecordDate { get; set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserConditionSeverityCustomField CustomFields { get; set; }
    }
    public class UserConditionSeverityCustomField
    {
        public UserCondition UserCondition { get; set; }

        public UserConditionSeverityCustomField() { }
    }
}
