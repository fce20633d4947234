using Xamarin.Forms;

namespace Jalvoria.Core.Themes
{
    public partial class GrialLightTheme : ResourceDictionary { public GrialLightTheme() { InitializeComponent(); } }
}
