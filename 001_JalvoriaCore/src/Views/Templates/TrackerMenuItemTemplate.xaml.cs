/*
 * Code-behind for the tracker card: the constructor loads the card's markup layout, then resolves
 * a tracker service into a readonly field.
 */
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class TrackerMenuItemTemplate : ContentView
    {
        private readonly ITrackerService _trackerService;

        public TrackerMenuItemTemplate()
        {
            InitializeComponent();
            // Resolved once for each card instance, because the readonly field can be assigned
            // only here.
            _trackerService = ViewModelLocator.Resolve<ITrackerService>();
        }
    }
}
