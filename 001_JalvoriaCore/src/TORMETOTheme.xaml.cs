/*
 * Code-behind for a Xamarin.Forms resource dictionary whose entries are defined in XAML.
 */
#region

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace Jalvoria.Core
{
    [XamlFilePath("Themes\\TORMETOTheme.xaml")]
    public partial class TORMETOTheme : ResourceDictionary
    {
        public TORMETOTheme()
        {
            // Loads the XAML resources into this dictionary; without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
