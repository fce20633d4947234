/*
 * Gates a subscription-limited feature. For the JalvoriaPartnerApp identifier it asks the user
 * service whether the feature is available, given a record count and an optional record to ignore,
 * and can open the upgrade screen as a modal when it is not. Every other app identifier gets true
 * without a service call.
 */
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;

namespace Jalvoria.Core.Helpers
{
    public static class SubscriptionHelper
    {
        public static async Task<bool> CheckFeatureAvailability(SubscriptionFeature feature, int recordsCount, string ignoreRecordId, bool showAlert)
        {
            // Limits are currently applied only to the HB app
            if (GlobalSetting.Instance.AppIdentifier != AppIdentifiers.JalvoriaPartnerApp)
            {
                return true;
            }

            var userService = ViewModelLocator.Resolve<IUserService>();

            var availability = await userService.CheckFeatureAvailability(feature, recordsCount, ignoreRecordId);

            // The upgrade screen opens only when the caller asks for it and the answer is
            // negative; the result is returned either way.
            if (showAlert && !availability.Result)
            {
                var navigationService = ViewModelLocator.Resolve<INavigationService>();

                await navigationService.NavigateToModalAsync<SubscriptionUpgradeViewModel>(feature);
            }

            return availability.Result;
        }

        public static async Task ShowUpgradeAlert(string text)
        {
            var navigationService = ViewModelLocator.Resolve<INavigationService>();

            await navigationService.NavigateToModalAsync<SubscriptionUpgradeViewModel>(text);
        }
    }
}
