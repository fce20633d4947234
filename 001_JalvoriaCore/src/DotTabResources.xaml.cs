/*
 * Resource dictionary compiled from XAML; its constructor loads the entries declared in the paired
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DotTabResources : ResourceDictionary
	{
		public DotTabResources()
		{
			InitializeComponent();
		}
	}
}
