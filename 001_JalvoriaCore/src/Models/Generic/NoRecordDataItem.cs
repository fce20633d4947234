/*
 * Describes an empty-state screen: headings, descriptions, an optional button with its command or
 * target page types, and a picture picked at random from the app's resources.
 */
using Jalvoria.Core.Helpers;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.Models.Generic
{
	public class NoRecordDataItem
	{
		public NoRecordDataItem()
		{
			var i = GenericHelper.GetRandomNumber(1, 4);

			// Any result above 3 becomes 3, so 4 gives NoData3Image. If the helper returns at
			// least 1, the key is always NoData1Image, NoData2Image or NoData3Image.
			if (i > 3)
				i = 3;

			// Reads Application.Current, so construction needs a running app whose resources hold
			// that key with an ImageSource value.
			Image = (ImageSource)Application.Current.Resources[string.Format("NoData{0}Image", i)];
		}

		public string PageTitle { get; set; }
		public string Heading { get; set; }
		public string Icon { get; set; }
		public bool ShowIcon { get; set; }
		public Type PageType { get; set; }
		public Type ReturnPageType { get; set; }
		public string Description1 { get; set; }
		public string Description2 { get; set; }
		public string ButtonCaption { get; set; }
		public string HealthPanelId { get; set; }
		public bool IsAddButton { get; set; }
		public bool IsAddLandingPage { get; set; }
		public object NavigationParameter { get; set; }
		/// <summary>
		/// ShowButton is the only flag that defaults to true; the other flags start false.
		/// </summary>
		public bool ShowButton { get; set; } = true;
		public ICommand ButtonCommand { get; set; }
		public ImageSource Image { get; set; }
		public bool IsModal { get; set; }
	}
}
