/*
 * Carries a display record that pairs an item's name and descriptions with a status block, an icon
 * and display flags. The constructor gives every string a value, so none start null, and both
 * dates start at DateTimeUtility.MinDate.
 */
using Jalvoria.Core.Helpers.Utility;
using System;

namespace Jalvoria.Core.Models.Generic
{
	public class CustomDataType1
	{
		public CustomDataType1()
		{
			Id = string.Empty;
			Name = string.Empty;
			ShortDescription = string.Empty;
			Description = string.Empty;
			RecordDate = DateTimeUtility.MinDate;
			// Colour defaults to a fixed #RRGGBB hex string rather than empty.
			Colour = "#DA235F";
			StatusName = string.Empty;
			StatusValue = string.Empty;
			StatusDescription = string.Empty;
			StatusDate = DateTimeUtility.MinDate;
			Icon = string.Empty;
			IsShowIcon = false;
			// By default a circle is shown and the icon is not.
			IsShowCircle = true;
			TrackerId = string.Empty;

		}
		public string Id { get; set; }
		public string Name { get; set; }
		public string ShortDescription { get; set; }
		public string Description { get; set; }
		public DateTime RecordDate { get; set; }

		public string Colour { get; set; }
		public string StatusName { get; set; }
		public string StatusValue { get; set; }
		public string StatusDescription { get; set; }
		public DateTime StatusDate { get; set; }


		public string Icon { get; set; }
		public bool IsShowIcon { get; set; }
		public bool IsShowCircle { get; set; }

		public string TrackerId { get; set; }

	}

}
