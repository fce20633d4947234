/*
 * A user's procedure record. ProcedureId is required, with optional links to a condition or
 * allergy, a date, a specialist, a clinic and notes. CustomFields can hold the linked Procedure,
 * ProcedureType, UserCondition and UserAllergy.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Resources;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserProcedure
	{
		public UserProcedure()
		{
			Id = string.Empty;
			UserConditionId = string.Empty;
			UserAllergyId = string.Empty;
			// ProcedureDate is nullable but starts at DateTimeUtility.MinDate, not null.
			ProcedureDate = DateTimeUtility.MinDate;
			IsMajorEvent = false;
			SpecialistName = string.Empty;
			ClinicName = string.Empty;
			Notes = string.Empty;
		}

		public string Id { get; set; }

		/// <summary>
		/// ProcedureId has no constructor default, so a new instance fails Required until it is
		/// set.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserProcedure_Required_ProcedureId")]
		public string ProcedureId { get; set; }

		/// <summary>
		/// Excluded by serializers that honour IgnoreDataMember.
		/// </summary>
		[IgnoreDataMember]
		public string UserId { get; set; }

		[DefaultValue("")]
		public string UserConditionId { get; set; }

		[DefaultValue("")]
		public string UserAllergyId { get; set; }

		public DateTime? ProcedureDate { get; set; }

		[DefaultValue(false)]
		public bool IsMajorEvent { get; set; }

		[DefaultValue("")]
		public string SpecialistName { get; set; }

		[DefaultValue("")]
		public string ClinicName { get; set; }

		[DefaultValue("")]
		public string Notes { get; set; }

		/// <summary>
		/// Only this assembly can assign these timestamps directly; both start null.
		/// </summary>
		public DateTime? CreationDate { get; internal set; }

		public DateTime? LastUpdated { get; internal set; }

		public UserProcedureCustomField CustomFields { get; set; }

	}

	public class UserProcedureCustomField
	{
		public Procedure Procedure { get; set; }
		public ProcedureType ProcedureType { get; set; }
		public UserCondition UserCondition { get; set; }
		public UserAllergy UserAllergy { get; set; }
	}
}
