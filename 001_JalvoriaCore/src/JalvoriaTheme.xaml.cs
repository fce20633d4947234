using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    ///--------------------------------------------------------------------------------
    [XamlFilePath( "Themes\\JalvoriaTheme.xaml" )]
    public partial class JalvoriaTheme : ResourceDictionary
    {
        ///--------------------------------------------------------------------------------
        public JalvoriaTheme()
        {
            InitializeComponent();
        }
    }
}
