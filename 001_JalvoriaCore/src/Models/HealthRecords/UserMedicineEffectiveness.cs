/*
 * Stores one effectiveness rating for a user medicine: a required UserMedicineId, a level from 1
 * to 10 and a RecordDate, plus a CustomFields slot for the UserMedicine.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserMedicineEffectiveness
    {
        public UserMedicineEffectiveness()
        {
            Id = string.Empty;
            // Starts at 1, the lowest value Range(1, 10) accepts.
            EffectivenessLevel = 1;
        }

        public string Id { get; set; }
        [Required]
        public string UserMedicineId { get; set; }
        [Required]
        [Range(1, 10)]
        public int EffectivenessLevel { get; set; }
        [Required]
        public DateTime RecordDate { get; set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserMedicineEffectivenessCustomField CustomFields { get; set; }
    }
    public class UserMedicineEffectivenessCustomField
    {
        public UserMedicine UserMedicine { get; set; }

        public UserMedicineEffectivenessCustomField() { }
    }
}
