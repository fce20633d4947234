/*
 * Drives the app-update prompt: its command picks the store address for the current platform from
 * GlobalSetting and asks the system to open it. InitializeAsync only hands off to the base class.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using Jalvoria.Core.ViewModels.Base;
using System.Windows.Input;
using Jalvoria.Core.Services;
using Jalvoria.Core.Helpers;
using System;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class UpdateAppViewModel : ViewModelBase
    {

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Each read of this property builds a new Command that wraps the async call.
        /// </summary>
        public ICommand UpdateCommand => new Command(async () => await OpenStoreUrl());

        private async Task OpenStoreUrl()
        {
            try
            {
                var storeUrlString = String.Empty;
                // Only iOS and Android choose a URL. Any exception while building or opening the
                // Uri is caught, so the command ends without opening a page.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        storeUrlString = GlobalSetting.Instance.AppStoreUrl;
                        break;
                    case Device.Android:
                        storeUrlString = GlobalSetting.Instance.PlayStoreUrl;
                        break;
                }

                await Launcher.OpenAsync(new Uri(storeUrlString));
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UpdateAppViewModel - OpenStoreUrl", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
