/*
 * A user's health observation record with validation attributes. Title and Description are
 * Required, with messages from FormTextResources. Optional links to a condition or allergy, visit
 * details and dates sit alongside, and CustomFields can carry the linked UserCondition and
 * UserAllergy objects.
 */
using Jalvoria.Core.Resources;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserObservation
	{
		public UserObservation()
		{
			Id = string.Empty;
			UserConditionId = string.Empty;
			UserAllergyId = string.Empty;
			IsMajorEvent = false;
			SpecialistName = string.Empty;
			ReasonOfVisit = string.Empty;
			StayInDays = 0;
			Notes = string.Empty;
		}

		public string Id { get; set; }

		/// <summary>
		/// The constructor does not set Title or Description, and Required rejects null, empty or
		/// whitespace strings by default, so a new instance fails validation until both are filled.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserObservation_Required_Title")]
		public string Title { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserObservation_Required_Description")]
		public string Description { get; set; }

		/// <summary>
		/// Kept out of serialization by serializers that honour IgnoreDataMember.
		/// </summary>
		[IgnoreDataMember]
		public string UserId { get; set; }

		/// <summary>
		/// DefaultValue only describes a default to code that reads the attribute and assigns
		/// nothing, so the constructor sets the same values itself.
		/// </summary>
		[DefaultValue("")]
		public string UserConditionId { get; set; }

		[DefaultValue("")]
		public string UserAllergyId { get; set; }

		public bool IsOnGoing { get; set; }

		public DateTime? StartDate { get; set; }

		public DateTime? EndDate { get; set; }

		[DefaultValue(false)]
		public bool IsMajorEvent { get; set; }

		[DefaultValue("")]
		public string SpecialistName { get; set; }

		[DefaultValue("")]
		public string ReasonOfVisit { get; set; }

		[DefaultValue(0)]
		public int StayInDays { get; set; }

		[DefaultValue("")]
		public string Notes { get; set; }

		/// <summary>
		/// With internal set, only this assembly's code can assign these timestamps directly.
		/// </summary>
		public DateTime? CreationDate { get; internal set; }

		public DateTime? LastUpdated { get; internal set; }

		public UserObservationCustomField CustomFields { get; set; }

	}

	public class UserObservationCustomField
	{
		public UserCondition UserCondition { get; set; }
		public UserAllergy UserAllergy { get; set; }
	}
}
