/*
 * Builds the dashboard cards page from its compiled XAML and binds a new DashboardCardsViewModel
 * to it, so each page instance gets its own view model.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Constants;
using Jalvoria.Core.Exceptions;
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

            // An empty title hides the back-button text on pages pushed above this one.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
