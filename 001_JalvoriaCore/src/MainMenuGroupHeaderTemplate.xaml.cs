/*
 * Xamarin.Forms content view whose constructor builds its layout from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    public partial class MainMenuGroupHeaderTemplate : ContentView
	{
		public MainMenuGroupHeaderTemplate()
		{
			InitializeComponent ();
		}
	}
}
