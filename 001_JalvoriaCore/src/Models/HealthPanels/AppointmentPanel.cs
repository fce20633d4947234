/*
 * A health panel that lists appointments, each with a title, description and date, plus a caption
 * for the date range.
 */
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class AppointmentItem
	{
		public AppointmentItem()
		{
			Id = string.Empty;
			Title = string.Empty;
			Description = string.Empty;
			Date = DateTimeUtility.MinDate;
		}

		public string Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public DateTime Date { get; set; }

	}

	public class AppointmentPanel : HealthPanel
	{
		public AppointmentPanel() : base()
		{
			// A fixed default caption; nothing here filters Appointments to match that range.
			DateRangeFormated = "Upcoming appointments: next 30 days";
			Appointments = new List<AppointmentItem>();
		}

		public string DateRangeFormated { get; set; }
		public List<AppointmentItem> Appointments { get; set; }

	}
}
