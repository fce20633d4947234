using Xamarin.Forms;

namespace Jalvoria.Core
{
    public partial class JalvoriaTheme : ResourceDictionary
    {
        public JalvoriaTheme()
        {
            InitializeComponent();
        }
    }
}
