using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Jalvoria.Core
{
    [XamlFilePath("Themes\\StudyTheme.xaml")]
    public partial class StudyTheme : ResourceDictionary
    {
        public StudyTheme()
        {
            InitializeComponent();
        }
    }
}
