/*
 * Header settings for a page; the constructor empties every string, hides the icon and marks the
 * header fully visible.
 */
namespace Jalvoria.Core.Models.Generic
{
	public class PageHeader
	{
		public PageHeader ()
		{
			Title = string.Empty;
			HelpText = string.Empty;
			Icon = string.Empty;
			ShowIcon = false;
			Image = string.Empty;
			IsFullVisible = true;
		}

		public string Title { get; set; }
		public string HelpText { get; set; }
		public string Icon  { get; set; }
		public bool ShowIcon  { get; set; }
		public string Image  { get; set; }
		public bool IsFullVisible { get; set; }
	}
}
