/*
 * Code-behind for a Xamarin.Forms view whose content InitializeComponent builds from XAML.
 */
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public partial class DashboardCardItemTemplate : ContentView
    {
        public DashboardCardItemTemplate()
        {
            InitializeComponent();
        }
    }
}
