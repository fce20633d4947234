/*
 * Describes how a medicine is taken for one UserMedicineEvent, linked by UserMedicineEventId:
 * strength with its unit, dose size, form, delivery, a frequency type with a period, dose times
 * and their count, days of week or month, a start time, a maximum dose with its type, and an
 * as-needed flag. CustomFields gives slots for the strength unit, form, delivery and period unit
 * objects.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserMedicineDosage
    {
        public UserMedicineDosage()
        {
            Id = string.Empty;
            // Strength and Dose are decimals, so values such as 2.5 are kept exactly.
            Strength = 0;
            StrengthUnitId = string.Empty;
            Dose = 0;
            MedicineFormId = string.Empty;
            MedicineDeliveryViaId = string.Empty;
            DosageFrequencyType = MedicineDosageFrequencyType.None;
            DosagePeriod = 0;
            // DoseTimes, DosageDaysOfWeek, DosageDaysOfMonth and DoseStartTime are plain strings
            // that start empty; DoseTimesCount is a separate int starting at 0.
            DoseTimes = string.Empty;
            DoseTimesCount = 0;
            DosageDaysOfWeek = string.Empty;
            DosageDaysOfMonth = string.Empty;
            DoseStartTime = string.Empty;
            DoseMax = 0;
            UsedWhenNeeded = false;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserMedicineEventId { get; set; }
        [DefaultValue(0)]
        public decimal Strength { get; set; }
        [DefaultValue("")]
        public string StrengthUnitId { get; set; }
        [DefaultValue(0)]
        public decimal Dose { get; set; }
        [DefaultValue("")]
        public string MedicineFormId { get; set; }
        [DefaultValue("")]
        public string MedicineDeliveryViaId { get; set; }
        [DefaultValue(MedicineDosageFrequencyType.None)]
        public MedicineDosageFrequencyType DosageFrequencyType { get; set; }
        [DefaultValue(0)]
        public int DosagePeriod { get; set; }
        [DefaultValue("")]
        public string DoseTimes { get; set; }
        [DefaultValue(0)]
        public int DoseTimesCount { get; set; }
        [DefaultValue("")]
        public string DosageDaysOfWeek { get; set; }
        [DefaultValue("")]
        public string DosageDaysOfMonth { get; set; }
        [DefaultValue("")]
        public string DoseStartTime { get; set; }
        [DefaultValue(0)]
        public int DoseMax { get; set; }
        /// <summary>
        /// DoseMaxType is not set by the constructor, so it holds the enum's zero value.
        /// </summary>
        public MedicineDoseMaxType DoseMaxType { get; set; }
        [DefaultValue(false)]
        public bool UsedWhenNeeded { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserMedicineDosageCustomField CustomFields { get; set; }
    }

    public class UserMedicineDosageCustomField
    {
        public MedicineDosageStrengthUnit DosageStrengthUnit { get; set; }
        public MedicineForm MedicineForm { get; set; }
        public MedicineDelivery MedicineDelivery { get; set; }
        public MedicineDosagePeriodUnit DosagePeriodUnit { get; set; }

        public UserMedicineDosageCustomField() { }
    }
}
