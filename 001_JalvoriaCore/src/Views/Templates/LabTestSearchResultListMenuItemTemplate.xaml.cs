/*
 * A list item view whose switch, when turned on, sends an active status for the lab test id held
 * in the switch's Value to a lab test service; turning it off sends nothing, and failures are
 * logged rather than rethrown.
 */
using Jalvoria.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.Templates
{
    public partial class LabTestSearchResultListMenuItemTemplate : ContentView
    {
        private ILabTestService _labTestService;

        public LabTestSearchResultListMenuItemTemplate()
        {
            InitializeComponent();
            // The service is resolved once per template instance, so the locator must be set up
            // before any list item is created.
            _labTestService = ViewModelLocator.Resolve<ILabTestService>();
        }

        async void LabTestSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            ExtendedListSwitch switchControl = (sender as ExtendedListSwitch);

            if (switchControl.Value == null)
                return;

            bool active = e.Value;
            // Only the on transition reaches the service; switching off returns here.
            if (!active)
                return;

            try
            {
                string labTestId = switchControl.Value;
                if (!string.IsNullOrEmpty(labTestId))
                {
                    LabTestStatus labTestStatus = new LabTestStatus();
                    labTestStatus.labTestId = labTestId;
                    labTestStatus.active = active;
                    await _labTestService.UpdateLabTestStatus(labTestStatus);
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so a caller can't observe exceptions; catching and
                // logging them here keeps them off the UI thread.
                await EventLogHelper.LogEvent(
                    "LabTestSearchResultListMenuItemTemplate - LabTestSwitch_Toggled",
                    ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
