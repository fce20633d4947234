/*
 * Records one immunisation for a user: a required ImmunisationId with its ImmunisationName, the
 * date given, the next due date, specialist, clinic and notes, plus a CustomFields slot for the
 * Immunisation object.
 */
using Jalvoria.Core.Helpers.Utility;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class UserImmunisation
    {
        public UserImmunisation()
        {
            Id = string.Empty;
            // Both dates are nullable yet start at DateTimeUtility.MinDate rather than null, so a
            // null check alone does not show whether a date was entered.
            ImmunisationDate = DateTimeUtility.MinDate;
            NextDueDate = DateTimeUtility.MinDate;
            SpecialistName = string.Empty;
            ClinicName = string.Empty;
            Notes = string.Empty;
            ImmunisationName = string.Empty;
        }

        public string Id { get; set; }
        [Required]
        public string ImmunisationId { get; set; }
        public string ImmunisationName { get; set; }
        /// <summary>
        /// Left out by serializers that honour IgnoreDataMember.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }
        public DateTime? ImmunisationDate { get; set; }
        public DateTime? NextDueDate { get; set; }
        [DefaultValue("")]
        public string SpecialistName { get; set; }
        [DefaultValue("")]
        public string ClinicName { get; set; }
        [DefaultValue("")]
        public string Notes { get; set; }
        public DateTime? CreationDate { get; internal set; }
        public DateTime? LastUpdated { get; internal set; }
        public UserImmunisationCustomField CustomFields { get; set; }
    }
    public class UserImmunisationCustomField
    {
        public Immunisation Immunisation { get; set; }

        public UserImmunisationCustomField() { }
    }
}
