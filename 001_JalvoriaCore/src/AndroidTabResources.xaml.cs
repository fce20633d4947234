/*
 * Resource dictionary filled from its companion XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AndroidTabResources : ResourceDictionary
    {
        public AndroidTabResources ()
		{
			// Without this call, none of the XAML-defined resources are added.
			InitializeComponent ();
		}
	}
}
