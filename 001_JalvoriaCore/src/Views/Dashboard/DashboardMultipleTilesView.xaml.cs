/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout and creates its own dashboard
 * view model as binding context.
 */
using Jalvoria.Core.Constants;
using Jalvoria.Core.Models;
using Jalvoria.Core.ViewModels.Dashboard;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Dashboard
{
    public partial class DashboardMultipleTilesView : BaseContentPage
    {
        public DashboardMultipleTilesView()
        {
            InitializeComponent();
            BindingContext = new DashboardMultipleTilesViewModel();
            // An empty title leaves pages pushed from this one with no text beside their back
            // button.
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
