/*
 * One severity reading for a user symptom: a required symptom link, a level limited to 1 to 10 and
 * a required record date. CustomFields can carry the UserSymptom.
 */
using Jalvoria.Core.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserSymptomSeverity
	{
		public UserSymptomSeverity()
		{
			Id = string.Empty;
			// Starts at 1, the lowest level the Range attribute accepts, so the default passes
			// range validation.
			SeverityLevel = 1;
		}

		public string Id { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomSeverity_Required_UserSymptomId")]
		public string UserSymptomId { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomSeverity_Required_SeverityLevel")]
		[Range(1, 10, ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomSeverity_Range_SeverityLevel")]
		public int SeverityLevel { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomSeverity_Required_RecordDate")]
		public DateTime RecordDate { get; set; }


		/// <summary>
		/// Only LastUpdated is kept, and only this assembly can assign it directly.
		/// </summary>
		public DateTime? LastUpdated { get; internal set; }

		public UserSymptomSeverityCustomField CustomFields { get; set; }

	}

	public class UserSymptomSeverityCustomField
	{
		public UserSymptom UserSymptom { get; set; }
	}
}
