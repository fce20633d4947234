/*
 * One severity reading for a user side effect: a required link to the side effect, a level and a
 * required record date. CustomFields can carry the UserSideEffect.
 */
using Jalvoria.Core.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserSideEffectSeverity
	{
		public UserSideEffectSeverity()
		{
			Id = string.Empty;
			SeverityLevel = 0;
		}

		public string Id { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffectSeverity_Required_UserSideEffectId")]
		public string UserSideEffectId { get; set; }

		/// <summary>
		/// Range(1, 10) is inclusive at both ends, so 1 and 10 pass and 11 fails.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffectSeverity_Required_SeverityLevel")]
		[Range(1, 10, ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffectSeverity_Range_SeverityLevel")]
		public int SeverityLevel { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSideEffectSeverity_Required_RecordDate")]
		public DateTime RecordDate { get; set; }

		/// <summary>
		/// This class has no CreationDate, only LastUpdated, which only this assembly can assign
		/// directly.
		/// </summary>
		public DateTime? LastUpdated { get; internal set; }

		public UserSideEffectSeverityCustomField CustomFields { get; set; }

	}

	public class UserSideEffectSeverityCustomField
	{
		public UserSideEffect UserSideEffect { get; set; }
	}
}
