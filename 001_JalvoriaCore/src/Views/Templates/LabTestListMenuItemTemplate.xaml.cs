/*
 * Each switch toggle in this list-item view sends that row's lab test id and the switch's new
 * on/off state to the lab test service. Any failure during the update is logged rather than
 * rethrown.
 */
using System;

using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services.LabTests;
using Xamarin.Forms;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Controls;

namespace Jalvoria.Core.Views.Templates
{
	public partial class LabTestListMenuItemTemplate : ContentView
	{
        ILabTestService _labTestService;

		public LabTestListMenuItemTemplate ()
		{
			InitializeComponent ();

            // The service is resolved once for each template instance. Every toggle on this row
            // reuses it.
            _labTestService = ViewModelLocator.Resolve<ILabTestService>();
		}


        async void LabTestSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The cast sits outside the try block, so a sender that is not an ExtendedListSwitch
            // throws out of the handler unlogged.
            var labTestId = ((ExtendedListSwitch)sender).Value;

            if (labTestId == null)
                return;

            bool test = e.Value;

            try
            {
                if(!string.IsNullOrEmpty(labTestId))
                {
                    LabTestStatus testStatus = new LabTestStatus();
                    testStatus.labTestId = labTestId;
                    testStatus.active = test;

                    await _labTestService.UpdateLabTestStatus(testStatus);
                }
            }
            catch (System.Exception ex)
            {
                // Errors are only logged, because an async void handler has no caller that could
                // observe a rethrown exception.
                await EventLogHelper.LogEvent("LabTestMenuItemTemplate - LabTestSwitch_Toggled", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
