/*
 * Code-behind for a XAML resource dictionary whose constructor loads its markup-declared
 * resources.
 */
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
	public partial class SimpleTabResources : global::Xamarin.Forms.ResourceDictionary
	{
		public SimpleTabResources()
		{
			InitializeComponent();
		}
	}
}
