/*
 * A health panel holding panel items and charts, with captions for the last update and the date
 * range; the constructor creates both lists and empties both captions.
 */
using Jalvoria.Core.Models.Charts;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class GenericPanel : HealthPanel
	{
		public GenericPanel() : base()
		{
			DataItems = new List<HealthPanelItem>();
			Charts = new List<Chart>();
			LastUpdatedFormated = string.Empty;
			DateRangeFormated = string.Empty;
		}

		public string LastUpdatedFormated { get; set; }
		public string DateRangeFormated { get; set; }
		public List<HealthPanelItem> DataItems { get; set; }
		public List<Chart> Charts { get; set; }
	}
}
