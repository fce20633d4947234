/*
 * Stores one severity reading for a user allergy, with a level from 1 to 10, a RecordDate and a
 * CustomFields slot for the UserAllergy itself.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserAllergySeverity
    {
        public UserAllergySeverity()
        {
            Id = string.Empty;
            // Starts at 1, the lowest level the Range attribute accepts, so a new object passes
            // that check.
            SeverityLevel = 1;
        }

        public string Id { get; set; }
        [Required]
        public string UserAllergyId { get; set; }
        [Required]
        [Range(1, 10)]
        public int SeverityLevel { get; set; }
        [Required]
        public DateTime RecordDate { get; set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserAllergySeverityCustomField CustomFields { get; set; }
    }
    public class UserAllergySeverityCustomField
    {
        public UserAllergy UserAllergy { get; set; }

        public UserAllergySeverityCustomField() { }
    }
}
