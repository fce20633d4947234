/*
 * Records one medicine a user takes: the medicine Id and name, optional links to a user condition
 * or allergy, who prescribed it, food and other instructions, stock, refill and review dates,
 * effectiveness tracking, a reminder flag, an image and a list of UserMedicineEvent entries, each
 * of which can carry a UserMedicineDosage. CustomFields gives slots for the Medicine,
 * UserCondition, UserAllergy, prescriber and food instruction objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserMedicine
    {
        public UserMedicine()
        {
            // Every string except MedicineName starts empty; MedicineName is left null.
            Id = string.Empty;
            MedicineId = string.Empty;
            UserConditionId = string.Empty;
            UserAllergyId = string.Empty;
            // PrescribedById and FoodInstructionId pair with the PrescribedBy and FoodInstruction
            // slots in CustomFields; PrescribedByOther and OtherInstruction are separate strings.
            PrescribedById = string.Empty;
            PrescribedByOther = string.Empty;
            FoodInstructionId = string.Empty;
            OtherInstruction = string.Empty;
            Stock = 0;
            ReviewAboutMedicine = string.Empty;
            Notes = string.Empty;
            IsTrackEffectiveness = false;
            // -1 lies outside the 1 to 10 range of UserMedicineEffectiveness.EffectivenessLevel,
            // so it never matches a recorded level.
            LatestEffectiveness = -1;
            RemindMe = false;
            ImageUrl = string.Empty;
        }

        public string Id { get; set; }
        [IgnoreDataMember]
        public string UserId { get; set; }
        public string MedicineName { get; set; }
        public string MedicineId { get; set; }
        [DefaultValue("")]
        public string UserConditionId { get; set; }
        [DefaultValue("")]
        public string UserAllergyId { get; set; }
        [DefaultValue("")]
        public string PrescribedById { get; set; }
        [DefaultValue("")]
        public string PrescribedByOther { get; set; }
        [DefaultValue("")]
        public string FoodInstructionId { get; set; }
        [DefaultValue("")]
        public string OtherInstruction { get; set; }
        public bool IsOnGoing { get; set; }
        public int LatestEffectiveness { get; set; }
        public DateTime LatestEffectivenessDate { get; set; }
        public bool IsTrackEffectiveness { get; set; }
        [DefaultValue(0)]
        public decimal Stock { get; set; }
        public DateTime? NextRefillDate { get; set; }
        public DateTime? DosageReviewDate { get; set; }
        [DefaultValue("")]
        public string ReviewAboutMedicine { get; set; }
        public DateTime? ReviewAboutMedicineDate { get; set; }
        /// <summary>
        /// Events is not created by the constructor and stays null until assigned.
        /// </summary>
        public List<UserMedicineEvent> Events { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        [DefaultValue(false)]
        public bool RemindMe { get; set; }
        [DefaultValue("")]
        public string ImageUrl { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserMedicineCustomField CustomFields { get; set; }
    }
    public class UserMedicineCustomField
    {
        public Medicine Medicine { get; set; }
        public UserCondition UserCondition { get; set; }
        public UserAllergy UserAllergy { get; set; }
        public RecommendedBy PrescribedBy { get; set; }
        public MedicineFoodInstruction FoodInstruction { get; set; }

        public UserMedicineCustomField() { }
    }
}
