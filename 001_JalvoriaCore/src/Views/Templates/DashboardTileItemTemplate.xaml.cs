/*
 * Xamarin.Forms view whose visual content is defined in its paired XAML markup.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class DashboardTileItemTemplate : ContentView
    {
        public DashboardTileItemTemplate()
        {
            // Builds the XAML-declared layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
