/*
 * Xamarin.Forms page that shows the app's disclaimer text, loading it from the string resources
 * into a label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoria.Core.Resx;

namespace Jalvoria.Core.Views.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisclaimerView : BaseContentPage
    {
        public DisclaimerView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override void OnAppearing()
        {
            // Runs each time the page appears, so the label is filled again on every visit.
            DisclaimerLabel.Text = AppResources.StringDisclaimer;
        }
    }
}
