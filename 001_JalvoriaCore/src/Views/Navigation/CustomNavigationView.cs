using Xamarin.Forms;

namespace Jalvoria.Core.Views.Navigation
{
    /// <summary>
    /// The app's root navigation page: NavigationService pushes every non-modal page into it and
    /// hosts each modal (CustomModalNavigationView) on top of it.
    /// </summary>
    public class CustomNavigationView : NavigationPage
    {
        public CustomNavigationView(Page root) : base(root)
        {
        }
    }
}
