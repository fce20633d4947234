/*
 * HealthRecordViewDetailUserData carries a user's personal and physical details for a health
 * record view, each paired with a Show flag that says whether the detail is displayed. The
 * constructor gives text fields empty strings, numbers zero and both dates one fixed date. It
 * turns every Show flag and IsLoggedInUser on, so a fresh instance displays everything until flags
 * are cleared. The ReadOnly and DefaultValue attributes are metadata only: they neither block nor
 * fill the setters.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordViewDetailUserData
    {
        public HealthRecordViewDetailUserData()
        {
            Id = string.Empty;
            UserId = string.Empty;
            FirstName = string.Empty;
            LastName = string.Empty;
            ReferenceNumber = string.Empty;
            MedicalNumber = string.Empty;
            Gender = string.Empty;
            // DateOfBirth and JoiningDate both get this fixed constructor date rather than
            // DateTime's default.
            DateOfBirth = new DateTime(1900, 1, 1);
            Email = string.Empty;
            ContactNo = string.Empty;
            CountryOfBirth = string.Empty;
            EthnicOrigin = string.Empty;
            FatherEthnicOrigin = string.Empty;
            MotherEthnicOrigin = string.Empty;
            // AgeInYears is stored rather than computed from DateOfBirth, and nothing in this type
            // keeps the two in step.
            AgeInYears = 0;
            // Height and Weight start at zero. HeightUnit and WeightUnit are not set here, so they
            // stay null until assigned.
            Height = 0;
            Weight = 0;
            BloodGroup = string.Empty;
            JoiningDate = new DateTime(1900, 1, 1); ;
            IsDonor = false;
            ShowName = true;
            ShowReferenceNumber = true;
            ShowMedicalNumber = true;
            ShowGender = true;
            ShowDateOfBirth = true;
            ShowEmail = true;
            ShowContactNo = true;
            ShowCountryOfBirth = true;
            ShowEthnicOrigin = true;
            ShowAge = true;
            ShowHeight = true;
            ShowWeight = true;
            ShowBloodGroup = true;
            ShowDonorStatus = true;
            IsLoggedInUser = true;
        }
        public string Id { get; set; }
        /// <summary>
        /// Serializers that honor IgnoreDataMember leave UserId out.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }
        [DefaultValue("")]
        public string FirstName { get; set; }
        [DefaultValue("")]
        public string LastName { get; set; }
        [DefaultValue("")]
        public string MedicalNumber { get; set; }
        [ReadOnly(true)]
        [DefaultValue("")]
        public string ReferenceNumber { get; set; }
        [ReadOnly(true)]
        [DefaultValue("")]
        public string Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Email { get; set; }
        public string ContactNo { get; set; }
        public string CountryOfBirth { get; set; }
        public string EthnicOrigin { get; set; }
        public string FatherEthnicOrigin { get; set; }
        /// <summary>
        /// MotherEthnicOrigin, JoiningDate and ShowAge have internal setters, so code outside this
        /// assembly can read them but not set them.
        /// </summary>
        public string MotherEthnicOrigin { get; internal set; }
        public int AgeInYears { get; set; }
        public double Height { get; set; }

        public string HeightUnit { get; set; }

        public double Weight { get; set; }

        public string WeightUnit { get; set; }

        public string BloodGroup { get; set; }
        public bool IsDonor { get; set; }
        public DateTime JoiningDate { get; internal set; }
        public bool ShowName { get; set; }
        public bool ShowMedicalNumber { get; set; }
        public bool ShowReferenceNumber { get; set; }
        public bool ShowGender { get; set; }
        public bool ShowDateOfBirth { get; set; }
        public bool ShowEmail { get; set; }
        public bool ShowContactNo { get; set; }
        public bool ShowCountryOfBirth { get; set; }
        public bool ShowEthnicOrigin { get; set; }
        public bool ShowAge { get; internal set; }
        public bool ShowHeight { get; set; }
        public bool ShowWeight { get; set; }
        public bool ShowBloodGroup { get; set; }
        public bool ShowDonorStatus { get; set; }
        public bool IsLoggedInUser { get; set; }
    }
}
