/*
 * Backs a XAML resource dictionary whose entries load when it is constructed.
 */
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public partial class SegmentedTabResources : ResourceDictionary
    {
        public SegmentedTabResources()
        {
            // Without this call the dictionary holds none of its XAML-declared resources.
            InitializeComponent();
        }
    }
}
