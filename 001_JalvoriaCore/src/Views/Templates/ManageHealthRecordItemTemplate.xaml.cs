/*
 * Sizes the rounded card in a health record item template to suit the device's form factor and
 * platform once the XAML has loaded.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class ManageHealthRecordItemTemplate : ContentView
    {
        public ManageHealthRecordItemTemplate()
        {
            // The card field is set by InitializeComponent, so every size below must come after
            // this call.
            InitializeComponent();

            // Any idiom other than Phone, such as a tablet, takes the larger sizes in the else
            // branch.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // iOS gets square cards, while other platforms get cards slightly taller than
                // wide.
                if(Device.RuntimePlatform == "iOS")
                {
                    card.WidthRequest = 66;
                    card.HeightRequest = 66;
                }
                else
                {
                    card.WidthRequest = 40;
                    card.HeightRequest = 44;
                }
                // The corner radius depends only on the idiom, not the platform.
                card.CornerRadius = 25;
            }
            else
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    card.WidthRequest = 100;
                    card.HeightRequest = 100;
                }
                else
                {
                    card.WidthRequest = 70;
                    card.HeightRequest = 78;
                }
                card.CornerRadius = 40;
            }

            
        }
    }
}
