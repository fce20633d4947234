/*
 * Builds a full-screen page from compiled XAML and hides the navigation bar a hosting
 * NavigationPage would otherwise show.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceView : BaseContentPage
    {
        protected readonly INavigationService NavigationService;

        public MaintenanceView()
        {
            InitializeComponent();
            // This only takes effect when the page is pushed inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
