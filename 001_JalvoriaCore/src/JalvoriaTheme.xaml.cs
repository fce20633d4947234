/*
 * Pairs with XAML markup as a resource dictionary, whose constructor fills itself with the
 * resources declared there.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    ///--------------------------------------------------------------------------------
    public partial class JalvoriaTheme : ResourceDictionary
    {
        ///--------------------------------------------------------------------------------
        public JalvoriaTheme()
        {
            // Loads the paired XAML into this dictionary; without this call it stays empty.
            InitializeComponent();
        }
    }
}
