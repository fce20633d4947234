/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout and clears list
 * selection after each tap so rows don't stay highlighted.
 */
using Jalvoria.Core.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyChartsView : BaseContentPage
    {
        public MyChartsView()
        {
            InitializeComponent();
            // Pages pushed on top of this one show a back button with no text.
            NavigationPage.SetBackButtonTitle(this, "");

        }

        private void ListView_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Taps that carry no item leave the selection unchanged.
            if (e.Item == null)
            {
                return;
            }

            ((Xamarin.Forms.ListView)sender).SelectedItem = null; // de-select the row
        }
    }
}
