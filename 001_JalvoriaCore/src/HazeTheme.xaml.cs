/*
 * Resource dictionary theme whose entries come from its paired XAML, compiled at build time.
 */
namespace Jalvoria.Core
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using UXDivers.Grial;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HazeTheme : ResourceDictionary
    {
        public HazeTheme()
        {            
            // Loads the XAML-defined resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
