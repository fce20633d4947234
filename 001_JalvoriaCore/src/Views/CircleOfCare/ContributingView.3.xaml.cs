using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using Jalvoria.Core.Const;
using Jalvoria.Core.Services.API;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContributingView : BaseContentPage
    {
    }
}
