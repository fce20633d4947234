/*
 * Code-behind for a page with compiled XAML that binds to its own LocalNotificationViewModel and
 * hides the navigation bar.
 */
using Jalvoria.Core.ViewModels.Utility;
using Rg.Plugins.Popup.Extensions;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Utility
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocalNotificationView : BaseContentPage
    {
        protected readonly Services.INavigationService NavigationService;

        public LocalNotificationView()
        {
            InitializeComponent();
            // Each page instance creates a new view model, so XAML bindings resolve against state
            // that no other page shares.
            BindingContext = new LocalNotificationViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
        }

    }
}
