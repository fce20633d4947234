/*
 * Backs the maintenance screen. CheckStatus asks IUtilityService for the API status on entry and
 * on each CheckStatusCommand. While maintenance mode holds, the status message is shown in
 * StatusDescription. Once it is off, navigation restarts through
 * NavigationService.InitializeAsync.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Settings;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Services.Utility;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class MaintenanceViewModel : ViewModelBase
    {
        private string _statusDescription = string.Empty;
        private IUtilityService _utilityService;
        public string StatusDescription
        {
            get
            {
                return _statusDescription;
            }
            set
            {
                _statusDescription = value;
                RaisePropertyChanged(() => StatusDescription);
            }
        }

        public MaintenanceViewModel(IUtilityService utilityService)
        {
            _utilityService = utilityService;
        }

        public override async Task InitializeAsync(object navigationData)
        {
           // Awaited before the base call, so base initialization waits for the status request.
           await CheckStatus();
            await base.InitializeAsync(navigationData);
        }

        public ICommand CheckStatusCommand => new Command(async () => await CheckStatus());


        private async Task CheckStatus()
        {
            // IsBusy also acts as a re-entry guard, so repeated taps while a check is in flight
            // are ignored.
            if (IsBusy)
            {
                return;

            }

            IsBusy = true;

            try
            {
                var status = await _utilityService.CheckApiStatus();

                if (status.MaintenanceMode)
                {
                    StatusDescription = status.Message;

                }
                else
                {
                    await NavigationService.InitializeAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MaintenanceViewModel - CheckStatus", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

    }
}
