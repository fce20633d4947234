using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
    /// <summary>
    /// Light theme is the default color template.
    /// Default color scheme consists of purple, white and anthracite.
    /// </summary>
    public partial class LightTheme : ResourceDictionary
    {
        /// <summary>
        /// Instantiates <see cref="LightTheme"/>
        /// </summary>
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
