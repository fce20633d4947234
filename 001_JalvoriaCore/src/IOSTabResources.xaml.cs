/*
 * A resource dictionary whose entries come from its paired XAML markup.
 */
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public partial class IOSTabResources : ResourceDictionary
    {
        public IOSTabResources()
        {
            // Loads the XAML-defined entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
