/*
 * A page whose markup is compiled ahead of time and loaded when it is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconsView : BaseContentPage
    {
        public IconsView()
        {
            // Builds the layout from the markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
