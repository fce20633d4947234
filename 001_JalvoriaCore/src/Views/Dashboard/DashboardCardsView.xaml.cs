using Jalvoria.Core.Models.Game;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Constants;
using Jalvoria.Core.Exceptions;
using Jalvoria.Core.Services.Navigation;
using Jalvoria.Core.Views.Store;
using Jalvoria.Core.Views.Popups;
using Xamarin.Forms;
using UXDivers.Grial;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardCardsView : BaseContentPage
    {
        public DashboardCardsView()
        {
            InitializeComponent();
            BindingContext = new DashboardCardsViewModel();

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
