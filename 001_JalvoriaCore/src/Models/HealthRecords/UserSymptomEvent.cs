/*
 * One event logged under a user symptom, linked through UserSymptomId. It has a required event id
 * and date, an optional reason and notes, and CustomFields for the Event and Reason objects.
 */
using Jalvoria.Core.Resources;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.HealthRecords
{
	public class UserSymptomEvent
	{
		public UserSymptomEvent()
		{
			Id = string.Empty;
			ReasonId = string.Empty;
			Notes = string.Empty;
			EventName = string.Empty;
		}
		public string Id { get; set; }

		/// <summary>
		/// Excluded by serializers that honour IgnoreDataMember.
		/// </summary>
		[IgnoreDataMember]
		public string UserSymptomId { get; set; }

		/// <summary>
		/// The constructor does not set EventId, so Required fails on a new instance until it is
		/// filled.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomEvent_Required_EventId")]
		public string EventId { get; set; }

		public string EventName { get; set; }

		[Required(ErrorMessageResourceType = typeof(FormTextResources), ErrorMessageResourceName = "UserSymptomEvent_Required_EventDate")]
		public DateTime EventDate { get; set; }

		[DefaultValue("")]
		public string ReasonId { get; set; }

		[DefaultValue("")]
		public string Notes { get; set; }

		/// <summary>
		/// Only code in this assembly can assign these timestamps directly.
		/// </summary>
		public DateTime? CreationDate { get; internal set; }

		public DateTime? LastUpdated { get; internal set; }

		public UserSymptomEventCustomField CustomFields { get; set; }

	}

	public class UserSymptomEventCustomField
	{
		public Event Event { get; set; }
		public Reason Reason { get; set; }
	}
}
