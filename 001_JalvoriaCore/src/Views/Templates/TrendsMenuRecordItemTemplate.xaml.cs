/*
 * Xamarin.Forms view whose visual content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace Jalvoria.Core.Views.Templates
{
	public partial class TrendsMenuRecordItemTemplate : ContentView
	{
		public TrendsMenuRecordItemTemplate ()
		{
			// Loads the XAML-defined layout; named child elements exist only after this call.
			InitializeComponent ();
		}
	}
}
