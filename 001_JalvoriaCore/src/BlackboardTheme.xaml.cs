/*
 * Compiled XAML resource dictionary whose constructor loads the resources declared in its markup.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlackboardTheme : ResourceDictionary
    {
        public BlackboardTheme()
        {
            // Without this call, the dictionary holds no entries.
            InitializeComponent();
        }
    }
}
