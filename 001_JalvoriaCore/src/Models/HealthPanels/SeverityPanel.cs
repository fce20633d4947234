/*
 * A panel that lists severity items under a sub name; each item has a chart, an icon and a latest
 * value with its colour and record date.
 */
using Jalvoria.Core.Models.Charts;
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class SeverityItem
	{
		public SeverityItem()
		{
			Id = string.Empty;
			Name = string.Empty;
			SeverityChart = new Chart();
			Icon = string.Empty;
		}

		public string Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// The constructor does not set Value, Colour or RecordDate, so they keep their defaults,
		/// which is null for the strings.
		/// </summary>
		public string Value { get; set; }
		public string Colour { get; set; }
		public DateTime RecordDate { get; set; }
		public Chart SeverityChart { get; set; }
		public string Icon { get; set; }

	}

	public class SeverityPanel : HealthPanel
	{
		public SeverityPanel() : base()
		{
			SubName = string.Empty;
			SeverityItems = new List<SeverityItem>();
		}

		public string SubName { get; set; }
		public List<SeverityItem> SeverityItems { get; set; }

	}
}
