/*
 * Titled list of UIHRInnerDataItem entries, the nested group type held by
 * UIHRDataItem.HRInnerDataGroup; the title is fixed at construction.
 */
#region "Nuget References"

using System.Collections.Generic;

#endregion "Nuget References"

namespace Jalvoria.Core.Models.Generic
{
	public class UIHRInnerDataGroup : List<UIHRInnerDataItem>
	{
		public UIHRInnerDataGroup(string groupTitle)
		{
			this.GroupTitle = groupTitle;
		}

		public string GroupTitle { get; }
	}
}
