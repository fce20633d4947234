/*
 * Saves a health panel's show/hide choice whenever its switch in this menu item is toggled,
 * sending one setting to the health service resolved in the constructor and logging any failure.
 */
using Jalvoria.Core.Converters;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.HealthPanels;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public partial class MyHealthMenuItemTemplate : ContentView
    {
        private IMyHealthService _myHealthService;

        public MyHealthMenuItemTemplate()
        {
            InitializeComponent();

            _myHealthService = ViewModelLocator.Resolve<IMyHealthService>();
        }

        async void HealthPanelSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            string healthPanelId = ((ExtendedListSwitch)sender).Value;

            // Null ends quietly; an empty id passes here but the check inside the try skips it.
            if (healthPanelId == null)
                return;

            bool enabled = e.Value;

            try
            {
                if (!string.IsNullOrEmpty(healthPanelId))
                {
                    List<UserHealthPanelSetting> setting = new List<UserHealthPanelSetting>();

                    // One setting per toggle: the show/hide flag, "1" when switched on and "0"
                    // when off.
                    setting.Add(new UserHealthPanelSetting
                    {
                        HealthPanelId = healthPanelId,
                        Setting = HealthPanelSettings.HealthPanelShowHide,
                        Value = enabled ? "1" : "0"
                    });

                    await _myHealthService.UpdateHealthPanelSetting(setting);
                }
            }
            catch (Exception ex)
            {
                // The error is logged under the class and handler names instead of being rethrown
                // from this async void handler.
                await EventLogHelper.LogEvent(nameof(MyHealthMenuItemTemplate) + " - " + nameof(HealthPanelSwitch_Toggled), ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
