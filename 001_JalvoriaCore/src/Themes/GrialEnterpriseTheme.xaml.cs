/*
 * Resource dictionary built from its paired XAML markup, whose declared resources the constructor
 * adds through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace Jalvoria.Core.Themes
{
    public partial class GrialEnterpriseTheme : ResourceDictionary
    {
        public GrialEnterpriseTheme()
        {
            InitializeComponent();
        }
    }
}
