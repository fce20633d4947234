/*
 * Backs a screen that hosts a web page for sharing a health record view and drives that page
 * through JavaScript. InitializeAsync builds the page address from the website base URL, adding
 * the tile's GUID as FilterId when the navigation data is a UIDataCategory. ShareHealthRecord asks
 * the page for its invitee count and checks it against the subscription's share-invite allowance.
 * It then submits the page form; on a result containing "success", it shows a confirmation, closes
 * the modal and sends "HealthRecordSharingUpdated".
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    public class ShareHealthRecordViewModel : ViewModelBase
    {
        /// <summary>
        /// The hosting view sets this to a function that runs a script and returns its result as a
        /// string. It must be set before SaveCommand or EvalJS runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        public string _shareViewSource = string.Empty;

        /// <summary>
        /// Holds the tile GUID for the subscription check; it stays empty when the screen opens
        /// without a tile.
        /// </summary>
        public string _filterId = string.Empty;

        private IHealthRecordService _healthRecordService;
        private string _shareViewUrl = string.Empty;


        public ShareHealthRecordViewModel(IHealthRecordService healthRecordService)
        {
            _healthRecordService = healthRecordService;
        }

        #region Properties
        public string ShareViewSource
        {
            get { return _shareViewSource; }
            set
            {
                _shareViewSource = value;
                RaisePropertyChanged(() => ShareViewSource);
            }
        }

        /// <summary>
        /// Unlike ShareViewSource, setting this raises no property-change notification.
        /// </summary>
        public string ShareViewUrl
        {
            get { return _shareViewUrl; }
            set
            {
                _shareViewUrl = value;
            }
        }
        #endregion Properties

        #region Commands
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (WebNavigatingEventArgs param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (WebNavigatedEventArgs param) => await Navigated(param));
        public ICommand SaveCommand => new Command(async () => await ShareHealthRecord());
        public ICommand CancelCommand => new Command(async () => await Cancel());
        #endregion Commands

        #region Methods
        public override async Task InitializeAsync(object navigationData)
        {
            ShareViewUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/ShareView.aspx";

            if (navigationData is UIDataCategory)
            {
                UIDataCategory uIDataCategory = navigationData as UIDataCategory;
                // For example, a GUID of abc gives ShareViewUrl + "?FilterId=abc".
                ShareViewSource = ShareViewUrl + "?FilterId=" + uIDataCategory.GUID;
                _filterId = uIDataCategory.GUID;
            }
            else
            {
                ShareViewSource = ShareViewUrl;
            }

            await base.InitializeAsync(navigationData);
        }

        private async Task LoadData(ContributorUser contributorUser)
        {
            try
            {
                IsBusy = true;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ShareHealthRecordViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task ShareHealthRecord()
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            try
            {

                //Check subscription is allowed to manage invites
                var invitees = await EvaluateJavascript.Invoke("getInvitedPeople();");

                // The page must return the count as numeric text; any other result makes int.Parse
                // throw, which the catch logs.
                var inviteesCount = int.Parse(invitees);

                // When the feature check fails, the method returns without submitting, and the
                // finally block still clears IsBusy and IsClicked.
                if (!await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.ShareInvites, inviteesCount, _filterId, true))
                {
                    return;
                }

                IsClicked = true;
                IsBusy = true;

                var result = await EvaluateJavascript.Invoke("submitWebViewForm();");

                // Success is judged by a substring match on the script result. Any other result
                // leaves the screen open with no message.
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    await Cancel();
                    MessagingCenter.Send(Application.Current as App, "HealthRecordSharingUpdated");
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ShareHealthRecordViewModel - ShareHealthRecord", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        private async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }

        protected override void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            IsBusy = false;
        }

        public ICommand EvalJS => new Command(async () => await EvalJSAsync());

        private async Task EvalJSAsync()
        {
            var result = await EvaluateJavascript("submitWebViewForm();");

            var data = result.Contains("success");
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ShareHealthRecordViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            // IsClicked is reset at every navigation start, so each page load re-enables Save.
            IsClicked = false;
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ShareHealthRecordViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion Methods
    }
}
