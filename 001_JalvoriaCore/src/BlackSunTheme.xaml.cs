/*
 * Resource dictionary for a theme, filled from its paired XAML markup.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml.Diagnostics;

namespace Jalvoria.Core
{
	public partial class BlackSunTheme : ResourceDictionary
	{
		public BlackSunTheme()
		{
			// Loads the XAML-declared resources; without this call the dictionary stays empty.
			InitializeComponent();
		}
	}
}
