/*
 * Resource dictionary whose contents come from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    public partial class MyAppTheme : ResourceDictionary
    {
        public MyAppTheme()
        {
            // Without this call, the dictionary stays empty.
            InitializeComponent();
        }
    }
}
