/*
 * Code-behind that builds the brand header view from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrandBlock : ContentView
    {
        public BrandBlock()
        {
            // Builds the XAML layout, so its StaticResource styles and image must already exist in
            // reachable resources.
            InitializeComponent();
        }
    }
}
