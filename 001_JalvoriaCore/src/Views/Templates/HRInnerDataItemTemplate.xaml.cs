/*
 * Xamarin.Forms view whose content is defined in paired XAML.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class HRInnerDataItemTemplate : ContentView
    {
        public HRInnerDataItemTemplate()
        {
            // Loads the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
