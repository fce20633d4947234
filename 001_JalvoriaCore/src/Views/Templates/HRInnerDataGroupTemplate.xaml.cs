/*
 * Xamarin.Forms view whose layout comes from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Jalvoria.Core.Views.Templates
{
	public partial class HRInnerDataGroupTemplate : ContentView
	{
		public HRInnerDataGroupTemplate ()
		{
			// Loads the XAML-declared content; without it the view renders empty.
			InitializeComponent();
		}
	}
}
