/*
 * Runs a step-by-step downgrade wizard in which the user brings each kind of data within the basic
 * plan's limits before the downgrade is saved. InitializeAsync loads the basic plan and the
 * downgrade data, then builds _steps, a list of category codes 1 to 6 holding only the categories
 * that have records; _currentStep is a 1-based position in that list, not a code. MoveNext and
 * MoveBack change the position, and UpdateCurrentDataStep binds the records, texts, back button
 * and step indicator for that position. MoveNext will not advance while too many records are
 * enabled, and it calls Save after the last step. When no category needs a step,
 * StartDowngradeProcess saves directly.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class SubscriptionDowngradeViewModel : ViewModelBase
    {
        #region Private Fields

        private IUserService _userService;
        private string _featureDescription = string.Empty;
        private string _featureTitle = string.Empty;
        private string _stepsIndicator = string.Empty;
        private bool _showBackButton;
        private bool _showAlert;
        private string _nextButtonText = AppResources.ButtonNext;
        private string _downgradeButtonText = string.Empty;
        private int _totalSteps;
        /// <summary>
        /// 1-based position in _steps, set to 1 by the constructor; the category code at that
        /// position is _steps[_currentStep - 1].
        /// </summary>
        private int _currentStep;
        private string _pageTitle = string.Empty;
        /// <summary>
        /// _data holds the records and is what Save sends; _basicPlan supplies the limit for each
        /// category.
        /// </summary>
        private UserDowngradeSubscriptionData _data;
        private UserAccountPlan _basicPlan;
        private List<UserDataRecord> _currentDataItems;
        /// <summary>
        /// Category codes in a fixed order: 1 conditions, 2 shared health records, 3 family
        /// members, 4 trackers, 5 lab tests, 6 device sync. Only non-empty categories appear, so if
        /// only conditions and trackers have records this list is [1, 4] and position 2 means code
        /// 4.
        /// </summary>
        private List<int> _steps;
        private bool _unselectAll;
        private bool _finished;
        private bool _downgradeStarted;
        private bool _endTrial;
        #endregion

        #region Constructors
        public SubscriptionDowngradeViewModel(IUserService userService)
        {
            _userService = userService;

            // When a sub-account name is set, it is lowercased into the button text; otherwise the
            // text for the user's own features is used.
            if (!string.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                _downgradeButtonText = string.Format(AppResources.ButtonDowngradeSubAccountFeatures, Settings.SubUsername.ToLower());
            }
            else
            {
                _downgradeButtonText = AppResources.ButtonDowngradeMyFeatures;
            }

            _currentStep = 1;
        }
        #endregion

        #region Public Properties

        public string PageTitle
        {
            get 
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }

        }

        public bool EndTrial
        {
            get
            {
                return _endTrial;
            }
            set
            {
                _endTrial = value;
                RaisePropertyChanged(() => EndTrial);
            }

        }

        public string DowngradeButtonText
        {
            get { return _downgradeButtonText; }
            set
            {
                _downgradeButtonText = value;
                RaisePropertyChanged(() => DowngradeButtonText);
            }
        }

        public string FeatureTitle
        {
            get { return _featureTitle; }
            set
            {
                _featureTitle = value;
                RaisePropertyChanged(() => FeatureTitle);
            }
        }

        public string FeatureDescription
        {
            get { return _featureDescription; }
            set
            {
                _featureDescription = value;
                RaisePropertyChanged(() => FeatureDescription);
            }
        }

        public string StepsIndicator
        {
            get { return _stepsIndicator; }
            set
            {
                _stepsIndicator = value;
                RaisePropertyChanged(() => StepsIndicator);
            }
        }

        public bool ShowBackButton
        {
            get { return _showBackButton; ; }
            set
            {
                _showBackButton = value;
                RaisePropertyChanged(() => ShowBackButton);
            }
        }

        public bool ShowAlert
        {
            get { return _showAlert; ; }
            set
            {
                _showAlert = value;
                RaisePropertyChanged(() => ShowAlert);
            }
        }

        public List<UserDataRecord> CurrentDataItems
        {
            get { return _currentDataItems; }
            set
            {
                _currentDataItems = value;
                RaisePropertyChanged(() => CurrentDataItems);
            }
        }

        public bool UnselectAll
        {
            get
            {
                return _unselectAll;
            }
            set
            {
                _unselectAll = value;
                RaisePropertyChanged(() => UnselectAll);
            }
        }

        public string NextButtonText
        {
            get { return _nextButtonText; }
            set
            {
                _nextButtonText = value;
                RaisePropertyChanged(() => NextButtonText);
            }
        }

        public bool Finished
        {
            get { return _finished; }
            set
            {
                _finished = value;
                RaisePropertyChanged(() => Finished);
            }
        }

        public bool DowngradeStarted
        {
            get { return _downgradeStarted; }
            set
            {
                _downgradeStarted = value;
                RaisePropertyChanged(() => DowngradeStarted);
            }
        }

        /// <summary>
        /// TotalSteps and CurrentStep are read-only and raise no change notification;
        /// StepsIndicator carries the visible step count.
        /// </summary>
        public int TotalSteps
        {
            get { return _totalSteps; }
        }

        public int CurrentStep
        {
            get { return _currentStep; }
        }

        #endregion

        #region Commands
        /// <summary> Gets the Next command. </summary>
        public ICommand NextCommand => new Command(async () => await MoveNext());

        /// <summary> Gets the Back command. </summary>
        public ICommand BackCommand => new Command(async () => await MoveBack());

        /// <summary> Gets the Subscribe now command. </summary>
        public ICommand SubscribeNowCommand => new Command(async () => await SubscribeNow());

        /// <summary> Gets the Downgrade now command. </summary>
        public ICommand DowngradeCommand => new Command(async () => await StartDowngradeProcess());

        /// <summary> Gets the Cancel command. </summary>
        public ICommand CancelCommand => new Command(async () => await Cancel());

        #endregion

        #region Overrides
        /// <summary>
        /// The title depends on the status passed in. Navigation data that is null, or not a
        /// UserSubscriptionStatus, gives title 2, as does a cancelled status. An expired trial
        /// gives title 1, and any other status gives title 3 and sets EndTrial. IsCancelled is
        /// tested before IsTrialExpired, so a status with both flags gets title 2.
        /// </summary>
        public override async Task PreInitializeAsync(object navigationData)
        {
            var data = navigationData as UserSubscriptionStatus;

            if (data == null)
            {
                PageTitle = AppResources.SubscriptionDowngradeViewTitle2;
            }
            else if (data.IsCancelled)
            {
                PageTitle = AppResources.SubscriptionDowngradeViewTitle2;
            }
            else if (data.IsTrialExpired)
            {
                PageTitle = AppResources.SubscriptionDowngradeViewTitle1;
            }
            else
            {
                PageTitle = AppResources.SubscriptionDowngradeViewTitle3;
                EndTrial = true;
            }

            await base.PreInitializeAsync(navigationData);
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Both loads finish before _steps is built, because the step list depends on _data and
            // the descriptions and limit checks depend on _basicPlan.
            _basicPlan = await _userService.GetSubscriptionPlan(Consts.SubscriptionPlanBasic);
            _data = await _userService.GetSubscriptionDowngradeData();

            _steps = new List<int>();

            // Steps are added in code order, so the wizard visits the present categories in this
            // fixed order.
            if (_data.Conditions.Count > 0)
            {
                _steps.Add(1); // conditions
            }

            if (_data.SharedHealthRecords.Count > 0)
            {
                _steps.Add(2); // shared health records
            }

            if (_data.FamilyMemebers.Count > 0)
            {
                _steps.Add(3); // family members
            }

            if (_data.AdditionalTrackers.Count > 0)
            {
                _steps.Add(4); // trackers
            }

            if (_data.LabTestResults.Count > 0)
            {
                _steps.Add(5); // lab tests
            }

            if (_data.SynWithDevices.Count > 0)
            {
                _steps.Add(6); // sync with devices
            }

            _totalSteps = _steps.Count;

            // With no steps, UpdateCurrentDataStep is skipped because it indexes _steps;
            // StartDowngradeProcess then saves straight away.
            if (_totalSteps > 0)
            {
                UpdateCurrentDataStep();
            }

            await base.InitializeAsync(navigationData);
        }

        #endregion

        #region Methods

        private async Task StartDowngradeProcess()
        {
            // DowngradeStarted is raised in every case, but the save happens here only when no
            // category needs review; otherwise saving waits for MoveNext on the last step.
            DowngradeStarted = true;

            if (_totalSteps == 0)
            {
                await Save();
            }


        }

        /// <summary>
        /// Move to the next step if possible
        /// </summary>
        /// <returns></returns>
        private async Task MoveNext()
        {
            try
            {

                // Returns at once if IsClicked is already set; the finally block clears IsBusy and
                // IsClicked on every exit, including the early returns below.
                if (IsClicked) return;
                IsBusy = true;
                IsClicked = true;

                // check if its above limit
                if (IsAboveLimit())
                {
                    // More records are enabled than the basic plan allows on this step, so the
                    // alert is shown and the position does not change.
                    ShowAlert = true;
                    return;
                }

                // The current step is within its limit, so any earlier alert is cleared.
                ShowAlert = false;

                // move next
                if (_currentStep < _totalSteps)
                {
                    // Before the last step, this advances one position and rebinds the view; for
                    // example, with 3 steps at position 2 it moves to 3, where the button reads
                    // Finish.
                    _currentStep = _currentStep + 1;
                    UpdateCurrentDataStep();
                    return;
                }

                // finish and save
                if (_currentStep == _totalSteps)
                {
                    // Save is reached only from the last step, and only once it is within its
                    // limit.
                    await Save();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionDowngradeViewModel - SubscribeNow", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Save the item to the server
        /// </summary>
        /// <returns></returns>
        private async Task Save()
        {
            try
            {
                // Finished is set before the service call and stays set even if the call throws,
                // since the catch only logs; the done texts are written only after a successful
                // save.
                Finished = true;
                // _data is sent as a whole, including the Enabled flags on the records the wizard
                // bound to CurrentDataItems, since those are the same list objects.
                await _userService.SaveSubscriptionDowngrade(_data);
                FeatureTitle = AppResources.StringDone;
                FeatureDescription = AppResources.SubscriptionDowngradeViewConfirmation1;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionDowngradeViewModel - Save", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Move one step back
        /// </summary>
        /// <returns></returns>
        private async Task MoveBack()
        {
            try
            {
                if (IsClicked) return;
                IsBusy = true;
                IsClicked = true;
                // At position 1 the position stays the same, but the step is still rebound below.
                if (_currentStep > 1)
                {
                    _currentStep = _currentStep - 1;
                }

                UpdateCurrentDataStep();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionDowngradeViewModel - SubscribeNow", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Counts only the records with Enabled set in the category at the current position and
        /// compares that count with the matching basic plan limit using strict greater-than. For
        /// example, with ConditionLimit 3, three enabled conditions pass and four raise the alert.
        /// Needs a non-empty _steps and a loaded _basicPlan.
        /// </summary>
        private bool IsAboveLimit()
        {
            var currentStep = _steps[_currentStep - 1];
            var isAboveLimit = false;

            switch (currentStep)
            {
                case 1: // conditions
                    if (_data.Conditions.Where(x => x.Enabled).ToList().Count > _basicPlan.ConditionLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
                case 2: // shared health records
                    if (_data.SharedHealthRecords.Where(x => x.Enabled).ToList().Count > _basicPlan.SharedViewLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
                case 3: // family accounts
                    if (_data.FamilyMemebers.Where(x => x.Enabled).ToList().Count > _basicPlan.SubAccountLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
                case 4: // trackers 
                    if (_data.AdditionalTrackers.Where(x => x.Enabled).ToList().Count > _basicPlan.TrackerLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
                case 5: // lab tests
                    if (_data.LabTestResults.Where(x => x.Enabled).ToList().Count > _basicPlan.LabTestLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
                case 6: // sync with devices
                    if (_data.SynWithDevices.Where(x => x.Enabled).ToList().Count > _basicPlan.AppDeviceLimit)
                    {
                        isAboveLimit = true;
                    }
                    break;
            }

            return isAboveLimit;
        }

        /// <summary>
        /// Rebinds the view for the current position: the record list, title and description for
        /// its category, the back button, the Next or Finish label and the step indicator.
        /// CurrentDataItems is assigned the category list from _data itself, not a copy.
        /// </summary>
        private void UpdateCurrentDataStep()
        {
            var currentStep = _steps[_currentStep - 1];

            // UnselectAll is reset on every step and set again only by the device-sync step when
            // the plan allows no devices.
            UnselectAll = false;
            switch (currentStep)
            {
                case 1: // conditions
                    CurrentDataItems = _data.Conditions;
                    FeatureTitle = AppResources.FeatureConditions;
                    FeatureDescription = string.Format(AppResources.FeatureConditionsAvailability, _basicPlan.ConditionLimit);
                    break;
                case 2: // shared health records
                    CurrentDataItems = _data.SharedHealthRecords;
                    FeatureTitle = AppResources.FeatureHealthRecordShareInvites;
                    // The second format argument is a plural suffix: a limit of 2 gives "s", and a
                    // limit of 1 gives an empty string.
                    FeatureDescription = string.Format(AppResources.FeatureHealthRecordShareInvitesAvailability, _basicPlan.SharedViewLimit, _basicPlan.SharedViewLimit > 1 ? "s" : string.Empty);
                    break;
                case 3: // family accounts
                    CurrentDataItems = _data.FamilyMemebers;
                    FeatureTitle = AppResources.FeatureSubAccounts;
                    FeatureDescription = string.Format(AppResources.FeatureSubAccountsAvailability, _basicPlan.SubAccountLimit, _basicPlan.SubAccountLimit > 1 ? "s" : string.Empty);
                    break;
                case 4: // trackers
                    CurrentDataItems = _data.AdditionalTrackers;
                    FeatureTitle = AppResources.FeatureTrackers;
                    // The tracker limit is passed as both format arguments.
                    FeatureDescription = string.Format(AppResources.FeatureTrackersAvailability, _basicPlan.TrackerLimit, _basicPlan.TrackerLimit);
                    break;
                case 5: // lab tests
                    CurrentDataItems = _data.LabTestResults;
                    FeatureTitle = AppResources.FeatureLabTestResults;
                    FeatureDescription = string.Format(AppResources.FeatureLabTestResultsAvailability, _basicPlan.LabTestLimit);
                    break;
                case 6: // sync with devices
                    CurrentDataItems = _data.SynWithDevices;
                    FeatureTitle = AppResources.FeatureSyncWithDevices;
                    // When the basic plan's device limit is 0, the no-devices text is shown and
                    // UnselectAll is set, instead of formatting a count.
                    if (_basicPlan.AppDeviceLimit > 0)
                    {
                        FeatureDescription = string.Format(AppResources.FeatureSyncWithDevicesAvailability, _basicPlan.AppDeviceLimit, _basicPlan.AppDeviceLimit > 1 ? "s" : string.Empty);
                    }
                    else
                    {
                        FeatureDescription = AppResources.FeatureSyncWithDevicesAvailabilityNone;
                        UnselectAll = true;
                    }
                    break;
            }

            // The back button is shown from position 2 onward.
            ShowBackButton = _currentStep > 1;

            if (_currentStep == _totalSteps)
            {
                NextButtonText = AppResources.ButtonFinish;
            }
            else
            {
                NextButtonText = AppResources.ButtonNext;
            }

            // Produces text such as "2 of 3", with the localized "of" lowercased.
            StepsIndicator = string.Format("{0} {1} {2}", _currentStep, AppResources.StringOf.ToLower(), _totalSteps);
        }

        /// <summary>
        /// Navigate to Account settings to select a new plan
        /// </summary>
        /// <returns></returns>
        private async Task SubscribeNow()
        {
            try
            {
                // Uses the same IsClicked and IsBusy handling as MoveNext; failures are logged
                // under the SubscribeNow name.
                if (IsClicked) return;
                IsBusy = true;
                IsClicked = true;

                await NavigationService.NavigateToAsync<UserAccountPlanViewModel>(false, true);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionDowngradeViewModel - SubscribeNow", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        private async Task Cancel()
        {
            try
            {
                if (IsClicked) return;
                IsBusy = true;
                IsClicked = true;

                // Leaves the wizard for the home page without saving anything from _data.
                await NavigationService.NavigateToHome();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SubscriptionDowngradeViewModel - Cancel", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }
        #endregion
    }
}
