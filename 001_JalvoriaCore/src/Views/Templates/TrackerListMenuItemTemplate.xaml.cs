/*
 * Xamarin.Forms content view whose whole layout comes from its XAML, which is compiled at build
 * time.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Converters;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerListMenuItemTemplate : ContentView
    {
        public TrackerListMenuItemTemplate()
        {
            // Builds the XAML-defined children, so elements named in the XAML are only usable
            // after this call.
            InitializeComponent();
        }
    }
}
