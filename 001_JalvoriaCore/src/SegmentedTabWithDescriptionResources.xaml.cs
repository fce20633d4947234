/*
 * Resource dictionary compiled from its paired XAML, loading the declared resources when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SegmentedTabWithDescriptionResources : ResourceDictionary
    {
        public SegmentedTabWithDescriptionResources()
        {
            // Adds the XAML-declared resources to this dictionary; without this call it holds none
            // of them.
            InitializeComponent();
        }
    }
}
