/*
 * Code-behind for a ContentView whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class TrackerMoreItemTemplate : ContentView
    {
        public TrackerMoreItemTemplate()
        {
            // Builds the XAML-declared layout; named elements exist only after this.
            InitializeComponent();
        }
    }
}
