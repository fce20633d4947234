/*
 * Builds the page from its XAML and leaves the back button untitled on pages pushed from it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteTrackerImageView : BaseContentPage
    {
        public DeleteTrackerImageView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
