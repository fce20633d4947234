/*
 * Holds one user setting for a panel, keyed by panel id; the value is a string that starts at "0"
 * with Setting None.
 */
using Jalvoria.Core.Models;

namespace Jalvoria.Core.Models.HealthPanels
{
	public class UserHealthPanelSetting
	{
		public UserHealthPanelSetting()
		{
			HealthPanelId = string.Empty;
			Setting = HealthPanelSettings.None;
			Value = "0";
		}

		public string HealthPanelId { get; set; }

		public HealthPanelSettings Setting { get; set; }

		public string Value { get; set; }
	}
}
