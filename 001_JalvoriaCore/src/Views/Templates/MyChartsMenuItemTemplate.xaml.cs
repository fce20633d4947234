/*
 * Code-behind that gives a Xamarin.Forms ContentView its layout from XAML.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class MyChartsMenuItemTemplate : ContentView
    {
        public MyChartsMenuItemTemplate()
        {
            // Builds the XAML-declared content; named elements exist only after this.
            InitializeComponent();
        }
    }
}
