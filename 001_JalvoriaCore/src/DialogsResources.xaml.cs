/*
 * Backs a Xamarin.Forms ResourceDictionary whose entries come from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlFilePath("Controls\\Popups\\Resources\\DialogsResources.xaml")]
    public partial class DialogsResources : ResourceDictionary
    {
        public DialogsResources()
        {
            // Fills the dictionary from the XAML markup; without this call it stays empty.
            InitializeComponent();
        }
    }
}
