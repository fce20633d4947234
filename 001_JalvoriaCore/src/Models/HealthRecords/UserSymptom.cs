/*
 * A symptom a user records, optionally linked to a condition or allergy. It holds a start date, an
 * ongoing flag, the latest severity, a list of UserSymptomEvent entries and notes. CustomFields
 * can carry the linked UserAllergy, UserCondition and Symptom.
 */
using Jalvoria.Core.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserSymptom
	{
		public UserSymptom()
		{
			Id = string.Empty;
			SymptomId = string.Empty;
			SymptomName = string.Empty;
			UserConditionId = string.Empty;
			UserAllergyId = string.Empty;
			Notes = string.Empty;
			// Severity tracking is off by default, and LatestSeverity starts at -1, below the 1 to
			// 10 range UserSymptomSeverity accepts.
			IsTrackSeverity = false;
			LatestSeverity = -1;
		}
		public string Id { get; set; }

		[IgnoreDataMember]
		public string UserId { get; set; }

		/// <summary>
		/// SymptomId has a DefaultValue but no Required attribute.
		/// </summary>
		[DefaultValue("")]
		public string SymptomId { get; set; }

		public string SymptomName { get; set; }

		public DateTime? StartDate { get; set; }

		[DefaultValue("")]
		public string UserConditionId { get; set; }

		[DefaultValue("")]
		public string UserAllergyId { get; set; }

		public bool IsOnGoing { get; set; }

		public int LatestSeverity { get; set; }

		public DateTime LatestSeverityDate { get; set; }

		public bool IsTrackSeverity { get; set; }

		/// <summary>
		/// The constructor does not create Events, so it is null until assigned.
		/// </summary>
		public List<UserSymptomEvent> Events { get; set; }

		[DefaultValue("")]
		public string Notes { get; set; }

		public DateTime? CreationDate { get; internal set; }

		public DateTime? LastUpdated { get; internal set; }

		public UserSymptomCustomField CustomFields { get; set; }

	}

	public class UserSymptomCustomField
	{
		public UserAllergy UserAllergy { get; set; }
		public UserCondition UserCondition { get; set; }
		public Symptom Symptom { get; set; }
	}
}
