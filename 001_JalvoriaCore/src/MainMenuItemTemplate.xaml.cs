/*
 * Xamarin.Forms content view that loads its visual tree from XAML on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    public partial class MainMenuItemTemplate : ContentView 
	{
		public MainMenuItemTemplate()
		{
			InitializeComponent();
        }
    }
}
