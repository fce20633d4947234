/*
 * Code-behind for a compiled XAML resource dictionary whose constructor loads its markup entries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabResources : ResourceDictionary
    {
        public CustomTabResources()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
