/*
 * Group of UIHRDataItem entries that is itself a List, with a title, header visibility flags and
 * an Expanded state that raises PropertyChanged only when the value actually changes. Title and
 * header flags are fixed at construction; setting Expanded in a constructor fires nothing, since
 * no handler can be attached yet.
 */
#region "Nuget References"

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

#endregion "Nuget References"

namespace Jalvoria.Core.Models.Generic
{
	public class UIHRDataGroup : List<UIHRDataItem>, INotifyPropertyChanged
	{
		private bool _expanded;

		public List<UIHRDataItem> HealthRecordDataItemList
		{
			// ToList copies the items, so each read returns a new list and changes made to it do
			// not reach the group.
			get { return this.ToList(); }
		}

		public UIHRDataGroup(
			string groupTitle,
			bool isFirstLevelHeaderVisible = true,
			bool isSecondLevelHeaderVisible = false,
			bool expanded = true)
		{
			this.GroupTitle = groupTitle;
			this.Expanded = expanded;
			this.IsFirstLevelHeaderVisible = isFirstLevelHeaderVisible;
			this.IsSecondLevelHeaderVisible = isSecondLevelHeaderVisible;
		}

		public UIHRDataGroup(
			string groupTitle,
			bool expanded = true)
		{
			this.GroupTitle = groupTitle;
			this.Expanded = expanded;
			this.IsFirstLevelHeaderVisible = true;
			this.IsSecondLevelHeaderVisible = false;
		}

		/// <summary>
		/// Overload resolution prefers the candidate with no omitted optional parameters: new
		/// UIHRDataGroup("x") lands here with Expanded false, while new UIHRDataGroup("x", true)
		/// picks the two-argument constructor.
		/// </summary>
		public UIHRDataGroup(
			string groupTitle)
		{
			this.GroupTitle = groupTitle;
			this.Expanded = false;
			this.IsFirstLevelHeaderVisible = true;
			this.IsSecondLevelHeaderVisible = false;
		}

		public string GroupTitle { get; }

		public bool IsFirstLevelHeaderVisible { get; }
		public bool IsSecondLevelHeaderVisible { get; }
		public bool IsThirdLevelHeaderVisible { get; }

		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				if (_expanded != value)
				{
					_expanded = value;
					OnPropertyChanged(nameof(Expanded));
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
