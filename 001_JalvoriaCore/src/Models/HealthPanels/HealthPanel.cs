/*
 * Base for the appointment, generic, menstrual cycle, severity and tile panels: id, name, icon,
 * sort order and flags, with the filter shown and Active false by default.
 */
namespace Jalvoria.Core.Models.HealthPanels
{
	public class HealthPanel
	{
		public HealthPanel()
		{
			Id = string.Empty;
			Name = string.Empty;
			Icon = string.Empty;
			SortOrder = 0;
			ShowFilter = true;
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public int SortOrder { get; set; }
		public bool ShowFilter { get; set; }
		public bool Active { get; set; }


	}
}
