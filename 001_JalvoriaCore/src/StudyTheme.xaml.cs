/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;

namespace Jalvoria.Core
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudyTheme : ResourceDictionary
    {
        public StudyTheme()
        {
            // Loads the XAML-declared entries; skipping it leaves the dictionary empty.
            InitializeComponent();
        }
    }
}
