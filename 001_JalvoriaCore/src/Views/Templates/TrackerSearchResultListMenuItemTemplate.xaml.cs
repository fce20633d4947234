/*
 * Sends a tracker activation to the tracker service when a list item's switch is turned on. The
 * constructor resolves the service once, and the toggle handler builds a TrackerStatus from the
 * switch's id. If the update fails, the switch is set back off and the error is logged.
 */
using System;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerSearchResultListMenuItemTemplate : ContentView
    {
        private ITrackerService _trackerService;

        public TrackerSearchResultListMenuItemTemplate()
        {
            InitializeComponent();
            _trackerService = ViewModelLocator.Resolve<ITrackerService>();
        }

        private async void TrackerSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The switch's Value holds the tracker id; a null id means no tracker is bound, so
            // nothing is sent.
            var trackerId = ((Controls.ExtendedListSwitch)sender).Value;
            if (trackerId == null)
            {
                return;
            }
            var value = e.Value;
            // Switching off makes no service call.
            if (!value)
            {
                return; //deactivating tracker is not allowed
            }

            try
            {
                if (!string.IsNullOrEmpty(trackerId))
                {
                    var trackerStatus = new TrackerStatus();
                    trackerStatus.trackerId = trackerId;
                    trackerStatus.isActive = value;
                    // On failure, the catch sets IsToggled false, which raises Toggled again with
                    // false and returns early above.
                    await _trackerService.UpdateTrackerStatus(trackerStatus);
                }
            }
            catch (Exception ex)
            {
                ((Switch)sender).IsToggled = false;
                await EventLogHelper.LogEvent($"{nameof(TrackerSearchResultListMenuItemTemplate)} - HealthPanelSwitch_Toggled", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
