/*
 * Backs the "upgrade your plan" modal shown when the current plan does not allow a feature.
 * The navigation data says why: a SubscriptionFeature (from SubscriptionHelper and the tracker
 * menu) picks that feature's upgrade text, a string is shown as it is, anything else gets the
 * general text. Subscribe now closes the modal and opens the account plan screen; Cancel closes it.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    /// <summary>
    /// Uses IsClicked, NavigationService and RaisePropertyChanged from ViewModelBase; the modal's
    /// text comes only from InitializeAsync and its two buttons only close or swap the modal.
    /// </summary>
    public class SubscriptionUpgradeViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Starts empty, so the bound text is blank until InitializeAsync picks a description.
        /// </summary>
        private string _featureDescription = string.Empty;

        #endregion

        #region Properties

        public string FeatureDescription
        {
            get => _featureDescription;
            set
            {
                _featureDescription = value;
                RaisePropertyChanged(() => FeatureDescription);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The getter builds a new Command on each read; double taps are stopped by the IsClicked
        /// check in SubscribeNow, not by the command.
        /// </summary>
        public ICommand SubscribeNowCommand => new Command(async () => await SubscribeNow());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        #endregion

        #region Methods

        /// <summary>
        /// Checks run in order: a SubscriptionFeature wins, then a non-blank string, and anything
        /// else, such as null, "  " or a number, falls to the general text.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is SubscriptionFeature feature)
            {
                FeatureDescription = GetFeatureDescription(feature);
            }
            else if (navigationData is string text && !string.IsNullOrWhiteSpace(text))
            {
                FeatureDescription = text;
            }
            else
            {
                FeatureDescription = AppResources.SubscriptionUpgradeViewDescription;
            }

            // The base class gets the same navigationData after the description is set.
            return base.InitializeAsync(navigationData);
        }

        private static string GetFeatureDescription(SubscriptionFeature feature)
        {
            switch (feature)
            {
                case SubscriptionFeature.Trackers:
                    return AppResources.FeatureTrackersUpgrade;
                case SubscriptionFeature.Carers:
                    return AppResources.FeatureCarersUpgrade;
                case SubscriptionFeature.SubAccounts:
                    return AppResources.FeatureSubAccountsUpgrade;
                case SubscriptionFeature.ShareInvites:
                    return AppResources.FeatureHealthRecordShareInvitesUpgrade;
                case SubscriptionFeature.Devices:
                    return AppResources.FeatureDevicesUpgrade;
                case SubscriptionFeature.Conditions:
                    return AppResources.FeatureConditionsUpgrade;
                case SubscriptionFeature.LabTestResults:
                    return AppResources.FeatureLabTestResultsUpgrade;
                // Any SubscriptionFeature value without its own case gets the general upgrade
                // text.
                default:
                    return AppResources.SubscriptionUpgradeViewDescription;
            }
        }

        private async Task SubscribeNow()
        {
            // A tap while an earlier one is still awaiting navigation returns at once; finally
            // clears the flag even after a failure so the button works again.
            if (IsClicked)
            {
                return;
            }

            try
            {
                IsClicked = true;
                // The upgrade modal is closed first; if this throws, the plan screen is not opened
                // and the error is only logged.
                await NavigationService.RemoveModalAsync();
                // Opened as a modal, UserAccountPlanViewModel finds itself as the current modal
                // page, sets IsModal, and its Close then removes the modal instead of going home.
                await NavigationService.NavigateToModalAsync<UserAccountPlanViewModel>();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionUpgradeViewModel - SubscribeNow", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        private async Task Cancel()
        {
            if (IsClicked)
            {
                return;
            }

            try
            {
                IsClicked = true;
                // Only closes the modal; nothing is handed back to the page below.
                await NavigationService.RemoveModalAsync();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionUpgradeViewModel - Cancel", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        #endregion
    }
}
