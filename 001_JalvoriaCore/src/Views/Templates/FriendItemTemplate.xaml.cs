/*
 * Code-behind for a reusable view whose layout is defined in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FriendItemTemplate : ContentView
	{
        public FriendItemTemplate()
		{
			// Loads the XAML layout; named child elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
