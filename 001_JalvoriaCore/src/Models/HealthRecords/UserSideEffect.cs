/*
 * A side effect a user records against one of their medicines. SideEffectId and UserMedicineId are
 * both Required, with messages from FormTextResources. The record also tracks the latest severity,
 * whether severity is tracked, supply details, comments, a list of UserSideEffectEvent entries,
 * and CustomFields holding the linked SideEffect and UserMedicine.
 */
using Jalvoria.Core.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserSideEffect
	{
		public UserSideEffect()
		{
			Id = string.Empty;
			IsTrackSeverity = true;
			IsLeafletProvided = false;
			IsInstructionsProvided = false;
			Reaction = string.Empty;
			PackAppearance = string.Empty;
			ObtainedFrom = string.Empty;
			Comments = string.Empty;
			Notes = string.Empty;
			// LatestSeverity starts at -1, below the 1 to 10 range the severity records accept.
			// Severity tracking starts on here, while UserSymptom starts with it off.
			LatestSeverity = -1;
			SideEffectName = string.Empty;
		}
		public string Id { get; set; }

		[IgnoreDataMember]
		public string UserId { get; set; }

		public bool IsOnGoing { get; set; }

		public int LatestSeverity { get; set; }

		/// <summary>
		/// Not set by the constructor, so it holds default(DateTime) until assigned.
		/// </summary>
		public DateTime LatestSeverityDate { get; set; }

		public bool IsTrackSeverity { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffect_Required_SideEffectId")]
		public string SideEffectId { get; set; }

		public string SideEffectName { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffect_Required_UserMedicineId")]
		public string UserMedicineId { get; set; }

		public DateTime? StartDate { get; set; }

		/// <summary>
		/// DefaultValue assigns nothing, so the constructor sets these flags and strings itself.
		/// </summary>
		[DefaultValue(false)]
		public bool IsLeafletProvided { get; set; }

		[DefaultValue(false)]
		public bool IsInstructionsProvided { get; set; }

		[DefaultValue("")]
		public string Reaction { get; set; }

		[DefaultValue("")]
		public string PackAppearance { get; set; }

		[DefaultValue("")]
		public string ObtainedFrom { get; set; }

		[DefaultValue("")]
		public string Comments { get; set; }

		/// <summary>
		/// The constructor does not create Events, so it stays null until assigned.
		/// </summary>
		public List<UserSideEffectEvent> Events { get; set; }

		[DefaultValue("")]
		public string Notes { get; set; }

		public DateTime? CreationDate { get; internal set; }

		public DateTime? LastUpdated { get; internal set; }

		public UserSideEffectCustomField CustomFields { get; set; }

	}


	public class UserSideEffectCustomField
	{
		public SideEffect SideEffect { get; set; }
		public UserMedicine UserMedicine { get; set; }
	}
}
