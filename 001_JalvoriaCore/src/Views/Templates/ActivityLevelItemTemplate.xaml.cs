using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;
using FFImageLoading.Forms;

namespace Jalvoria.Core.Views.Templates
{
    /// <summary>
    /// The <see cref="ActivityLevelItemTemplate"/> is used to illustrate an activity level of the user
    /// This template is just a simple content view that shows the image and the text of the activity level side by side
    /// </summary>
    public partial class ActivityLevelItemTemplate : ContentView
    {
        public ActivityLevelItemTemplate()
        {
            InitializeComponent();
        }
    }
}
