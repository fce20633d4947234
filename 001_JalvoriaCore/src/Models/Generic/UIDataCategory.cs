/*
 * Holds what a tile for one category of UI data shows: name, colours, badge, icon, a list of
 * UIDataItem entries and account flags for sub accounts, contributing and sharing. The constructor
 * clears the flags and strings and reads two tile colours from the app's resources.
 */
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.ViewModels.Utility;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Jalvoria.Core.Models.Generic
{
	public class UIDataCategory
	{
		public UIDataCategory()
		{
			IsMainUserAccount = false;
			IsContributing = false;
			IsSubAccount = false;
			IsContributingAwaitingAcceptance = false;
			Contributing = null;
			// Unboxes Color values from Application.Current.Resources, so ComplementColor50 and
			// ComplementColor100 must hold Color values or construction fails.
			TileBackgroundColor = (Color)Application.Current.Resources["ComplementColor50"];
			TileButtonsBackgroundColor = (Color)Application.Current.Resources["ComplementColor100"];
			ExpiryDate = string.Empty;
			IsShared = false;
			ExpireString = string.Empty;
			// Opacity starts fully opaque; the constructor does not set BackgroundColor,
			// SeperatorColor or UIDataList, so they keep their type defaults, which is null for
			// the list.
			Opacity = 1.0;
			IsDisabled = false;
		}

		public int Id { get; set; }
		public string Name { get; set; }
		public Color BackgroundColor { get; set; }
		public double Opacity { get; set; }
		public Color SeperatorColor { get; set; }
		public string BackgroundImage { get; set; }
		public List<UIDataItem> UIDataList { get; set; }
		public string Icon { get; set; }
		public int Badge { get; set; }
		public bool BadgeVisible { get; set; }
		public string GUID { get; set; }
		public bool Active { get; set; }
		public bool IsParent { get; set; }
		public string Description { get; set; }
		public bool IsMainUserAccount { get; set; }
		public bool IsContributing { get; set; }
		public bool IsContributingAwaitingAcceptance { get; set; }
		public bool IsSubAccount { get; set; }
		/// <summary>
		/// Null until a contributor is attached; the constructor sets this explicitly.
		/// </summary>
		public ContributorUser Contributing { get; set; }
		public Color TileBackgroundColor { get; set; }
		public Color TileButtonsBackgroundColor { get; set; }
		public string ExpiryDate { get; set; }
		public bool IsShared { get; set; }
		public bool IsDisabled { get; set; }
		public string ExpireString { get; set; }
	}
}
