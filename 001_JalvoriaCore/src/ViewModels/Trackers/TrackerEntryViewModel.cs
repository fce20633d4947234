/*
 * Backs a modal screen where one tracker entry is filled in on a web page hosted in a web view,
 * with native buttons for stepping, saving and drafts. InitializeAsync reads the navigation
 * argument, picks the entry page URL from the tracker id, loads the tracker's settings through the
 * tracker service, and sets the step, draft and button flags from them. The step, save and draft
 * commands call JavaScript functions on that page through EvaluateNewJavascript and act on its
 * replies, and OnJavaScriptCall lets the page push its current step back. Web navigations to
 * health record and image pages are cancelled and opened as native modals instead. After a save,
 * the page underneath is reloaded and the back stack is trimmed.
 */
namespace Jalvoria.Core.ViewModels.Trackers
{
    #region Using Directives

    using Jalvoria.Core.Helpers;
    using Jalvoria.Core.Helpers.Navigation;
    using Jalvoria.Core.Helpers.Ui;
    using Jalvoria.Core.Interfaces;
    using Jalvoria.Core.Models.Goals;
    using Jalvoria.Core.Models.Trackers;
    using Jalvoria.Core.Resx;
    using Jalvoria.Core.Services.Goals;
    using Jalvoria.Core.Services.Trackers;
    using Jalvoria.Core.ViewModels.Base;
    using Jalvoria.Core.ViewModels.HealthRecord;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Jalvoria.Core.Models.Generic;
    using Jalvoria.Core.ViewModels.Dashboard;
    using Jalvoria.Core.ViewModels.Utility;
    #endregion

    /// <summary>
    /// Implements IJavaScriptHandler so the hosted page can report its current step through
    /// OnJavaScriptCall. Step state lives in two places, the page and the Step property, and every
    /// step handler re-reads or receives the page's step before it recomputes the Next, Previous,
    /// draft-save and info flags.
    /// </summary>
    public class TrackerEntryViewModel : ViewModelBase, IJavaScriptHandler
    {
        /// <summary>
        /// Injected through the constructor and kept in a field.
        /// </summary>
        IGoalService _goalService;
        /// <summary>
        /// Resolved from ViewModelLocator in the constructor. It supplies the tracker's settings in
        /// InitializeAsync and deletes drafts in DeleteDraft.
        /// </summary>
        ITrackerService _trackerService;
        bool _isEditingView;
        bool _isHistoryEditingView;
        string _newTrackerEntrySource = string.Empty;
        string _trackerInfoSource = string.Empty;
        string _newTrackerEntryUrl = string.Empty;
        string _trackerInfoUrl = string.Empty;
        string _newTabTitle = AppResources.StringNew;
        string _trackerId = string.Empty;
        /// <summary>
        /// One-based step counter. It starts at 1, is restored from a draft in InitializeAsync, and
        /// is otherwise overwritten only with values the page reports.
        /// </summary>
        int _step = 1;
        /// <summary>
        /// True when the tracker has an info URL. When the user returns to step 1, this value is
        /// copied into ShowInfo, so the info toggle only appears on the first step.
        /// </summary>
        bool _hasInfo;
        bool _showInfo;
        /// <summary>
        /// Defaults to true for single-step trackers. InitializeAsync clears it when the tracker
        /// has more than one step, and the step buttons take its place.
        /// </summary>
        bool _showSave = true;
        bool _nextButtonEnabled = true;
        bool _previousButtonEnabled = false;
        TrackerInfo _trackerInfo;
        List<CustomMenuItem> _moreMenu;
        CustomDataType1 _journalTrackerInfo;
        bool isImageSelected;
        bool _isHealthRecordSource;
        bool _isEditFromHealthRecord;
        TodayNavigationArgs _todayNavArgs;
        /// <summary>
        /// Delegate that runs a JavaScript snippet in the hosted page and returns the page's reply
        /// as a string. It must be assigned before any command that calls it runs. Otherwise those
        /// calls throw, and most of the calling commands only log the exception.
        /// </summary>
        public Func<string, Task<string>> EvaluateNewJavascript { get; set; }

        bool _showStepsButton;
        bool _showDraftDelete;
        bool _showDraftSave;

        bool _updateUrl;
        bool _isEntryLimitReached;

        /// <summary>
        /// The tracker service comes from the locator instead of the constructor, so only the goal
        /// service can be supplied by the caller.
        /// </summary>
        public TrackerEntryViewModel(IGoalService goalService)
        {
            _goalService = goalService;
            _trackerService = ViewModelLocator.Resolve<ITrackerService>();
        }

        #region Properties

        public TodayNavigationArgs TodayNavArgs
        {
            get { return this._todayNavArgs; }
            set
            {
                this._todayNavArgs = value;
                RaisePropertyChanged(() => TodayNavArgs);
            }
        }

        /// <summary>
        /// Set only when the screen is opened with a CustomDataType1. When it is present,
        /// NavigateToView passes it to menu pages in place of the bare TrackerId.
        /// </summary>
        public CustomDataType1 JournalTrackerInfo
        {
            get { return this._journalTrackerInfo; }
            set { this._journalTrackerInfo = value; }
        }

        public bool ShowDraftSave
        {
            get { return this._showDraftSave; }
            set
            {
                this._showDraftSave = value;
                RaisePropertyChanged(() => ShowDraftSave);
            }
        }

        public bool ShowDraftDelete
        {
            get { return this._showDraftDelete; }
            set
            {
                this._showDraftDelete = value;
                RaisePropertyChanged(() => ShowDraftDelete);
            }
        }

        public bool ShowInfo
        {
            get { return this._showInfo; }
            set
            {
                this._showInfo = value;
                RaisePropertyChanged(() => ShowInfo);
            }
        }
        public bool IsEditFromHealthRecord
        {
            get { return this._isEditFromHealthRecord; }
            set
            {
                this._isEditFromHealthRecord = value;
            }
        }
        /// <summary>
        /// Marks a screen opened from a health record item. Such screens reload their base page
        /// after a save and skip NavigateToListing.
        /// </summary>
        public bool IsHealthRecordSource
        {
            get { return this._isHealthRecordSource; }
            set { this._isHealthRecordSource = value; }
        }

        public bool IsImageSelected
        {
            get { return this.isImageSelected; }
            set { this.isImageSelected = value; }
        }

        public string NewTabTitle
        {
            get { return this._newTabTitle; }
            set
            {
                this._newTabTitle = value;
                RaisePropertyChanged(() => NewTabTitle);
            }
        }

        public string NewTrackerEntrySource
        {
            get { return this._newTrackerEntrySource; }
            set
            {
                this._newTrackerEntrySource = value;
                RaisePropertyChanged(() => NewTrackerEntrySource);
            }
        }

        public string TrackerInfoSource
        {
            get { return this._trackerInfoSource; }
            set
            {
                this._trackerInfoSource = value;
                RaisePropertyChanged(() => TrackerInfoSource);
            }
        }

        /// <summary>
        /// Holds the URL chosen in InitializeAsync. It raises no change notification. The web view
        /// follows NewTrackerEntrySource, which is assigned from this value and does notify.
        /// </summary>
        public string NewTrackerEntryUrl
        {
            get { return this._newTrackerEntryUrl; }
            set { this._newTrackerEntryUrl = value; }
        }

        public string TrackerInfoUrl
        {
            get { return this._trackerInfoUrl; }
            set { this._trackerInfoUrl = value; }
        }

        public bool IsEditingView
        {
            get { return this._isEditingView; }
            set
            {
                this._isEditingView = value;
                RaisePropertyChanged(() => IsEditingView);
            }
        }

        public bool IsHistoryEditingView
        {
            get { return this._isHistoryEditingView; }
            set
            {
                this._isHistoryEditingView = value;
                RaisePropertyChanged(() => IsHistoryEditingView);
            }
        }

        public string TrackerId
        {
            get { return this._trackerId; }
            set
            {
                this._trackerId = value;
                RaisePropertyChanged(() => TrackerId);
            }
        }

        public int Step
        {
            get { return this._step; }
            set
            {
                this._step = value;
                RaisePropertyChanged(() => Step);
            }
        }

        public bool ShowStepsButton
        {
            get { return this._showStepsButton; }
            set
            {
                this._showStepsButton = value;
                RaisePropertyChanged(() => ShowStepsButton);
            }
        }

        public bool ShowSave
        {
            get { return this._showSave; }
            set
            {
                this._showSave = value;
                RaisePropertyChanged(() => ShowSave);
            }
        }

        public bool NextButtonEnabled
        {
            get { return this._nextButtonEnabled; }
            set
            {
                this._nextButtonEnabled = value;
                RaisePropertyChanged(() => NextButtonEnabled);
            }
        }

        public bool PreviousButtonEnabled
        {
            get { return this._previousButtonEnabled; }
            set
            {
                this._previousButtonEnabled = value;
                RaisePropertyChanged(() => PreviousButtonEnabled);
            }
        }

        public TrackerInfo TrackerInfo
        {
            get { return this._trackerInfo; }
            set
            {
                this._trackerInfo = value;
                RaisePropertyChanged(() => TrackerInfo);
            }
        }

        public List<CustomMenuItem> MoreMenu
        {
            get { return this._moreMenu; }
            set
            {
                this._moreMenu = value;
                RaisePropertyChanged(() => MoreMenu);
            }
        }

        /// <summary>
        /// Flag raised after a draft is deleted, while the modal stays open. It is set here and
        /// never cleared.
        /// </summary>
        public bool UpdateUrl
        {
            get { return this._updateUrl; }
            set
            {
                this._updateUrl = value;
                RaisePropertyChanged(() => UpdateUrl);
            }
        }

        public bool IsEntryLimitReached
        {
            get { return this._isEntryLimitReached; }
            set
            {
                this._isEntryLimitReached = value;
                RaisePropertyChanged(() => IsEntryLimitReached);
            }
        }
        #endregion


        #region Commands

        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command. The async lambdas
        /// are fire-and-forget, so callers do not wait for them to finish.
        /// </summary>
        public ICommand CurrentPageChangedCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigateToViewCommand => new Command<CustomMenuItem>(async (item) => await NavigateToView(item));
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
        public ICommand NavigateToNotifyCommand => new Command(async () => await NavigateToNotify());
        /// <summary>
        /// The parameter is escaped for a single-quoted JavaScript literal. Backslashes are doubled
        /// first, then quotes get a backslash. Reversing the order would double the backslash added
        /// before each quote. For example, a\b'c becomes a\\b\'c. A null parameter makes the whole
        /// chain null, and the concatenation then yields loadTrackerImage('');.
        /// </summary>
        public ICommand JsActionLoadTrackerImageCommand => new Command(async (imageUrl) =>
        {
            // Busy is raised outside the try and lowered after the catch, so it is cleared whether
            // the script call succeeds or throws.
            IsBusy = true;
            try
            {
                await EvaluateNewJavascript("loadTrackerImage('" + imageUrl?.ToString()?.Replace("\\", "\\\\").Replace("'", "\\'") + "');");
                // Only set after the script call returns without throwing.
                IsImageSelected = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionLoadTrackerImageCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        });
        /// <summary>
        /// Uses the same escaping as the load command, applied to the image passed for deletion.
        /// </summary>
        public ICommand JsActionDeleteTrackerImageCommand => new Command(async (imageUrl) =>
        {
            try
            {
                IsBusy = true;
                await EvaluateNewJavascript("deleteTrackerImage('" + imageUrl?.ToString()?.Replace("\\", "\\\\").Replace("'", "\\'") + "');");
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionDeleteTrackerImageCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        });
        public ICommand JsActionNewSaveCommand => new Command(async () =>
        {
            await Save();
        });

        /// <summary>
        /// Closes the entry modal without saving. Nothing on the page is called, so unsaved input
        /// is dropped.
        /// </summary>
        public ICommand JsActionCancelCommand => new Command(async () =>
        {
            try
            {
                await NavigationService.RemoveModalAsync();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionCancelCommand", ex.ToString(), EventLogSeverity.Error);
            }
        });

        /// <summary>
        /// Advancing is two-phase. The page validates and moves forward, and only then is its
        /// reported step copied into Step. A page that refuses leaves Step unchanged and shows the
        /// form error alert.
        /// </summary>
        public ICommand NextStepCommand => new Command(async () =>
        {
            // The shared IsClicked flag drops taps that arrive while a step change is still
            // awaiting the page.
            if (IsClicked)
                return;

            IsClicked = true;
            try
            {
                // Already on the last step, the page is not asked to advance. The flags below are
                // still recomputed from the current Step.
                if (Step < TrackerInfo.StepsCount)
                {
                    var response = await EvaluateNewJavascript("actionNext();");

                    NextButtonEnabled = true;

                    // The page must reply with exactly "true". Any other reply, including an empty
                    // one, is treated as a validation failure.
                    if (response == "true")
                    {
                        var result = await EvaluateNewJavascript("getCurrentStep();");
                        // A non-numeric reply makes int.Parse throw. The catch logs it, and the
                        // button flags below are then not recomputed for that tap.
                        Step = int.Parse(result);
                    }
                    else
                    {
                        // DisplayAlert is marshalled to the UI thread and not awaited, so the
                        // command carries on while the alert is open.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage.DisplayAlert(AppResources.StringTryAgain, AppResources.StringFormErrorMessage, AppResources.ButtonOk);
                        });
                    }
                }

                // Example with StepsCount 3: step 2 to 3 disables Next and hides Save Draft, while
                // Previous becomes enabled and info is hidden because Step is greater than 1.
                if (Step == TrackerInfo.StepsCount)
                {
                    NextButtonEnabled = false;
                    ShowDraftSave = false;
                }
                else
                {
                    ShowDraftSave = true;
                }

                if (Step > 1)
                {
                    PreviousButtonEnabled = true;
                    ShowInfo = false;
                }
                else
                {
                    PreviousButtonEnabled = false;
                    // Back on step 1, the info toggle is shown only if the tracker has an info
                    // URL.
                    ShowInfo = _hasInfo;
                }

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - NextStepCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        });

        /// <summary>
        /// Unlike NextStepCommand, the page's reply to actionPrevious is not checked. The step is
        /// simply re-read from the page afterwards.
        /// </summary>
        public ICommand PreviousStepCommand => new Command(async () =>
        {
            if (IsClicked)
                return;

            IsClicked = true;
            try
            {
                // Going back always leaves a non-final step, so Save Draft is shown again before
                // the page is asked to move.
                ShowDraftSave = true;

                if (Step > 1)
                {
                    await EvaluateNewJavascript("actionPrevious();");
                    NextButtonEnabled = true;
                    var result = await EvaluateNewJavascript("getCurrentStep();");
                    // As in NextStepCommand, a non-numeric step reply throws and the catch logs
                    // it.
                    Step = int.Parse(result);
                }

                if (Step > 1)
                {
                    PreviousButtonEnabled = true;
                    ShowInfo = false;
                }
                else
                {
                    PreviousButtonEnabled = false;
                    ShowInfo = _hasInfo;
                }

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - PreviousStepCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        });


        public ICommand DeleteDraftCommand => new Command(async () =>
        {
            await DeleteDraft();
        });

        public ICommand JsActionSaveDraftCommand => new Command(async () =>
        {
            await SaveDraft();
        });
        #endregion

        #region Base Methods
        /// <summary>
        /// Accepts three argument types. TodayNavigationArgs carries the id for the today feed, a
        /// plain string is the id itself, and CustomDataType1 comes from a health record and also
        /// sets IsHealthRecordSource. Any other argument leaves TrackerId empty, and the modal is
        /// closed.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is TodayNavigationArgs)
            {
                this.TodayNavArgs = (TodayNavigationArgs)navigationData;
                this.TrackerId = this.TodayNavArgs.Id;
            }
            else if (navigationData is string)
            {
                TrackerId = navigationData as string;
            }
            else if (navigationData is CustomDataType1)
            {
                JournalTrackerInfo = navigationData as CustomDataType1;
                TrackerId = JournalTrackerInfo.TrackerId;
                IsHealthRecordSource = true;
            }

            // With no id there is nothing to load, so the modal is removed and the rest of the
            // setup is skipped.
            if (string.IsNullOrWhiteSpace(TrackerId))
            {
                await NavigationService.RemoveModalAsync();
                return;
            }

            // Specific ids map to dedicated entry pages, and any other id uses the generic
            // TrackerEntry.aspx. One id also adds Covid19=true to the query. Navigating later
            // checks for that flag when the page asks for symptom screens.
            if (TrackerId == "1")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/AllergyTrackerEntry.aspx?TrackerId=" + TrackerId;
            }
            else if (TrackerId == "b7ae49ac-dd5a-4f67-8d53-95e28531b73c")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/SymptomTrackerEntry.aspx?TrackerId=" + TrackerId + "&Covid19=true";
            }
            else if (TrackerId == "2")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/SymptomTrackerEntry.aspx?TrackerId=" + TrackerId;
            }
            else if (TrackerId == "3")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/SideEffectTrackerEntry.aspx?TrackerId=" + TrackerId;
            }
            else if (TrackerId == "4")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/ConditionTrackerEntry.aspx?TrackerId=" + TrackerId;
            }
            else if (TrackerId == "5")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TreatmentTrackerEntry.aspx?TrackerId=" + TrackerId;
            }
            else if (TrackerId == "9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/NutritionTrackerEntry.aspx?TrackerId=" + TrackerId;
                // Only this id changes the tab title at this point. Save also treats the same id
                // differently.
                NewTabTitle = AppResources.StringView;
            }
            else
            {
                NewTrackerEntryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerEntry.aspx?TrackerId=" + TrackerId;
            }

            // Assigning the source after the URL is fully built makes the web view load the page
            // only once.
            NewTrackerEntrySource = NewTrackerEntryUrl;

            // The tracker's settings decide the info toggle, draft state, step count, menu entries
            // and entry limit below.
            TrackerInfo = await _trackerService.GetTracker(TrackerId);

            if (!string.IsNullOrWhiteSpace(TrackerInfo.InfoUrl))
            {
                TrackerInfoUrl = TrackerInfo.InfoUrl;
                _hasInfo = true;
            }

            // A saved draft resumes at the step the draft stored. The Next, Previous and info
            // flags are set for that step the same way the step commands set them.
            if (TrackerInfo.HasDraft)
            {
                NewTabTitle = AppResources.StringDraft;
                ShowDraftDelete = true;

                Step = TrackerInfo.CurrentStep;
                if (Step == this.TrackerInfo.StepsCount)
                {
                    NextButtonEnabled = false;
                }

                if (Step > 1)
                {
                    PreviousButtonEnabled = true;
                    // Only on step 1 is the info toggle tied to _hasInfo.
                    ShowInfo = false; ;
                }
                else
                {
                    PreviousButtonEnabled = false;
                    ShowInfo = _hasInfo;
                }
            }

            // This block runs after the draft step is restored, so the last-step check uses the
            // resumed step. Example: 3 steps and a draft at step 3 hides Save Draft. A tracker
            // that disallows drafts hides it on every step.
            if (TrackerInfo.StepsCount > 1)
            {
                ShowSave = false;
                ShowStepsButton = true;

                if (Step == this.TrackerInfo.StepsCount || !TrackerInfo.AllowSaveAsDraft)
                {
                    ShowDraftSave = false;
                }
                else
                {
                    ShowDraftSave = true;
                }
            }

            IsEntryLimitReached = TrackerInfo.IsEntryLimitReached;


            // Runs last because the menu depends on TrackerInfo and TrackerId set above.
            FillMoreMenu();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Builds the More menu. History is always added first with index 1, and each optional
        /// entry takes the next index through ++index, so indexes stay contiguous. Example: no
        /// charts but a goal gives History 1 and Goals 2.
        /// </summary>
        void FillMoreMenu()
        {
            int index = 1;
            List<CustomMenuItem> result = new List<CustomMenuItem>();

            result.Add(new CustomMenuItem
            {
                Name = AppResources.StringHistory,
                PageType = typeof(TrackerHistoryViewModel),
                IsModal = true,
                Image = "tracker_more_menu_history.png",
                Description = AppResources.StringHistoryDescription,
                Index = index
            });

            if (TrackerInfo.HasCharts)
            {
                result.Add(new CustomMenuItem
                {
                    Name = AppResources.StringCharts,
                    PageType = typeof(TrackerChartViewModel),
                    IsModal = true,
                    Image = "tracker_more_menu_charts.png",
                    Description = AppResources.StringChartsDescription,
                    Index = ++index
                });
            }

            if (TrackerInfo.HasGoal)
            {
                result.Add(new CustomMenuItem
                {
                    Name = AppResources.StringGoals,
                    PageType = typeof(TrackerGoalViewModel),
                    IsModal = true,
                    Image = "tracker_more_menu_goals.png",
                    Description = AppResources.StringGoalsDescription,
                    Index = ++index
                });
            }

            // The reminder entry needs three things: the global option must be on, the profile
            // must not be a contributor using a sub-username, and the tracker must not be in the
            // partner reminder list while no sub-username is set.
            if (Settings.EnableTrackersReminderOption)
            {
                if (!(Settings.SubUsername != string.Empty && Settings.IsContributorProfile))
                {
                    if (!(Settings.PartnerReminderSettingRecordIds.Contains(this.TrackerId) && TrackerId != string.Empty
                        && Settings.SubUsername == string.Empty))
                    {
                        result.Add(new CustomMenuItem
                        {
                            Name = AppResources.StringReminder,
                            PageType = typeof(TrackerReminderViewModel),
                            IsModal = true,
                            Image = "tracker_more_menu_reminder.png",
                            Description = AppResources.StringReminderDescription,
                            Index = ++index
                        });

                    }
                }
            }

            // History is always present, so the list is never empty here. The last item is flagged
            // so the view can style it as the final row.
            if (result.Count > 0)
            {
                result[result.Count - 1].IsLastItem = true;
            }

            MoreMenu = result;
        }

        /// <summary>
        /// Reloads whatever page is current in navigation. A NoDataViewModel page is replaced by
        /// navigating to the journal list and then dropping the previous back stack entry. The
        /// today feed reloads with the same arguments this screen received, and any other page uses
        /// its plain Reload.
        /// </summary>
        public async Task ReloadBasePage()
        {
            var currentModal = this.NavigationService.CurrentPageViewModel;
            if (currentModal.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<JournalListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (currentModal.GetType() == typeof(TodayFeedViewModel))
            {
                await currentModal.Reload(TodayNavArgs);
            }
            else
            {
                await currentModal.Reload();
            }
        }

        /// <summary>
        /// Health record and today-feed sources go through ReloadBasePage. Otherwise a tracker list
        /// is reloaded in place, and the health record list view models only have IsLoaded cleared.
        /// </summary>
        async Task RefreshTrackersOnBack()
        {
            if (IsHealthRecordSource || TodayNavArgs != null)
            {
                await ReloadBasePage();
                return;
            }

            var currentModal = this.NavigationService.CurrentPageViewModel;
            // Each check also tests for null, so a missing current page leads to no action.
            if (currentModal != null && currentModal is TrackerViewModel)
            {
                await (currentModal as TrackerViewModel).Reload();
            }
            else if (currentModal != null && currentModal is AllergiesListViewModel)
            {
                (currentModal as AllergiesListViewModel).IsLoaded = false;
            }
            else if (currentModal != null && currentModal is ConditionsListViewModel)
            {
                (currentModal as ConditionsListViewModel).IsLoaded = false;
            }
            else if (currentModal != null && currentModal is MedicinesListViewModel)
            {
                (currentModal as MedicinesListViewModel).IsLoaded = false;
            }

            else if (currentModal != null && currentModal is SideEffectsListViewModel)
            {
                (currentModal as SideEffectsListViewModel).IsLoaded = false;
            }

            else if (currentModal != null && currentModal is SymptomsListViewModel)
            {
                (currentModal as SymptomsListViewModel).IsLoaded = false;
            }
        }

        /// <summary>
        /// Handles web view navigations by URL substring, using case-sensitive matching. Entry
        /// pages are allowed and mark the view as editing. The history page clears editing. Health
        /// record and image pages are cancelled and opened as native modals. Any unmatched URL
        /// leaves Cancel unchanged, so the web view loads it.
        /// </summary>
        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                var currentModal = this.NavigationService.CurrentModalPageViewModel;
                IsBusy = true;

                // This test is covered by the wider TrackerEntry.aspx test below, and both
                // branches do the same thing.
                if (param.Url.Contains("/Mobile/Tracker/TrackerEntry.aspx?TrackerId="))
                {
                    param.Cancel = false;
                    IsEditingView = true;
                }
                else if (param.Url.Contains("/Mobile/Tracker/TrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/AllergyTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/ConditionTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/TreatmentTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/SideEffectTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/SymptomTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/NutritionTrackerEntry.aspx")
                )
                {
                    param.Cancel = false;
                    IsEditingView = true;
                }
                else if (param.Url.Contains("/Mobile/Tracker/TrackerHistory.aspx"))
                {
                    IsEditingView = false;
                }

                #region HealthRecord Navigation
                else if (param.Url.Contains("/Mobile/HealthRecord/AddCondition.aspx"))
                {
                    // Cancel is set before the IsClicked check, so even a repeated tap never lets
                    // the web view open the page itself.
                    param.Cancel = true;
                    // Returning inside try still runs the finally block, which clears IsBusy.
                    // IsClicked stays as it was, because the reset after the finally block is
                    // skipped.
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    // IsLoaded is cleared before the native modal opens. Navigated sets it again
                    // when the web view next finishes loading.
                    IsLoaded = false;
                    // The string argument tells the opened page it was reached from a tracker
                    // entry.
                    await NavigationService.NavigateToModalAsync<AddConditionViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Pages/HealthRecord/Conditions.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<ConditionsListViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Mobile/HealthRecord/AddAllergy.aspx"))
                {
                    param.Cancel = true;
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<AddAllergyViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Pages/HealthRecord/Allergies.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<AllergiesListViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Mobile/HealthRecord/AddSideEffect.aspx"))
                {
                    param.Cancel = true;
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<AddSideEffectViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Pages/HealthRecord/SideEffects.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<SideEffectsListViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Mobile/HealthRecord/AddSymptom.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;

                    // Only this flag is lowercased before the test, so Covid19=true matches in any
                    // letter case. The flag selects a separate navigation argument for the symptom
                    // pages.
                    if (param.Url.ToLower().Contains("covid19=true"))
                    {
                        await NavigationService.NavigateToModalAsync<AddSymptomViewModel>("AddCovid19Tracker");
                    }
                    else
                    {
                        await NavigationService.NavigateToModalAsync<AddSymptomViewModel>("AddTracker");
                    }
                }

                else if (param.Url.Contains("/Pages/HealthRecord/Symptoms.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;

                    if (param.Url.ToLower().Contains("covid19=true"))
                    {
                        await NavigationService.NavigateToModalAsync<SymptomsListViewModel>("AddCovid19Tracker");
                    }
                    else
                    {
                        await NavigationService.NavigateToModalAsync<SymptomsListViewModel>("AddTracker");
                    }
                }

                else if (param.Url.Contains("/Mobile/HealthRecord/AddMedicine.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<AddMedicineViewModel>("AddTracker");
                }

                else if (param.Url.Contains("/Pages/HealthRecord/Medicines.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    await NavigationService.NavigateToModalAsync<MedicinesListViewModel>("AddTracker");
                }
                #endregion

                #region Tracker Image Navigations
                else if (param.Url.Contains("/Tracker/uploadtrackerimage.html"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    // IsModal is raised before the image upload or view modal opens.
                    IsModal = true;
                    await NavigationService.NavigateToModalAsync<UploadTrackerImageViewModel>();
                }
                else if (param.Url.Contains("/Tracker/viewtrackerimageurl.html"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;
                    IsModal = true;

                    // When the form is in editing mode, |IsTrackerNewEntryForm is appended to the
                    // URL passed to the image page. The page receives one string and must split it
                    // on the bar.
                    if (this.IsEditingView)
                        await NavigationService.NavigateToModalAsync<DeleteTrackerImageViewModel>(param.Url + "|IsTrackerNewEntryForm");
                    else
                        await NavigationService.NavigateToModalAsync<DeleteTrackerImageViewModel>(param.Url);
                }
                #endregion
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
            }
            // Reached only when no branch returned early, which frees IsClicked for the next tap
            // or navigation.
            IsClicked = false;
        }

        /// <summary>
        /// Fires when the web view finishes loading. It ends the busy state raised in Navigating
        /// and marks the content as loaded.
        /// </summary>
        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Runs after the modal closes. When the previous page is anything other than the tracker
        /// list, it waits 500 ms first. It then removes the current page from the back stack unless
        /// that page is the dashboard.
        /// </summary>
        async Task NavigateToListing()
        {
            var previousPage = this.NavigationService.PreviousPageViewModel;

            if (previousPage is not null && previousPage is not TrackerViewModel)
            {
                await Task.Delay(500);
            }

            if (this.NavigationService.CurrentPageViewModel is not DashboardViewModel)
            {
                await this.NavigationService.RemoveCurrentFromBackStackAsync();
            }
        }

        /// <summary>
        /// Opens the reminder page for this tracker. The IsClicked guard keeps rapid taps from
        /// opening it twice.
        /// </summary>
        public async Task NavigateToNotify()
        {
            if (IsClicked)
                return;

            IsClicked = true;

            await NavigationService.NavigateToModalAsync<TrackerReminderViewModel>(this.TrackerId);
            IsClicked = false;
        }

        /// <summary>
        /// Opens the page type named by the chosen menu item. It passes the health record info when
        /// the screen came from a health record, and the tracker id otherwise.
        /// </summary>
        public async Task NavigateToView(CustomMenuItem item)
        {
            if (IsClicked)
                return;

            IsClicked = true;
            if (JournalTrackerInfo != null)
            {
                await NavigationService.NavigateToModalByType(item.PageType, JournalTrackerInfo);
            }
            else
            {
                await NavigationService.NavigateToModalByType(item.PageType, TrackerId);
            }
            IsClicked = false;
        }

        /// <summary>
        /// For most trackers the page's actionSave reply is checked for the text success. If it
        /// contains it, a success message is shown, the modal is closed, the page now on top is
        /// refreshed, and the back stack is trimmed unless the source was a health record. For the
        /// id tested below, the page is not called at all and the modal is not removed here.
        /// </summary>
        public async Task Save()
        {
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;
            try
            {
                if (TrackerId != "9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
                {
                    // The reply only has to contain success anywhere, not equal it.
                    if ((await EvaluateNewJavascript("actionSave();")).Contains("success"))
                    {
                        await ShowSuccess();

                        // The modal is removed before RefreshTrackersOnBack, so the refresh acts
                        // on whichever page is current once the modal has closed.
                        await NavigationService.RemoveModalAsync();
                        await RefreshTrackersOnBack();
                        if (!IsHealthRecordSource)
                        {
                            await NavigateToListing();
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Application.Current.MainPage.DisplayAlert(AppResources.StringTryAgain, AppResources.StringFormErrorMessage, AppResources.ButtonOk);
                        });
                    }
                }
                else
                {

                    await ShowSuccess();
                    await RefreshTrackersOnBack();

                    if (!IsHealthRecordSource)
                    {
                        await NavigateToListing();
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - Save", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        }

        /// <summary>
        /// Asks for confirmation, then has the page store a draft. The page's reply is not
        /// inspected, so the modal closes and the pages below are refreshed whatever it returned.
        /// </summary>
        public async Task SaveDraft()
        {
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;
            try
            {
                // The confirmation is awaited while IsClicked and IsBusy are already set, so other
                // guarded actions are ignored while the dialog is open.
                bool confirm = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmSaveDraftMsg, AppResources.StringYes, AppResources.StringNo);

                if (confirm)
                {
                    await EvaluateNewJavascript("actionSaveDraft();");
                    await NavigationService.RemoveModalAsync();
                    await RefreshTrackersOnBack();

                    if (!IsHealthRecordSource)
                    {
                        await NavigateToListing();
                    }

                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - SaveDraft", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
            IsBusy = false;
        }

        /// <summary>
        /// Deletes the stored draft through the service after confirmation and keeps the modal
        /// open. It then resets the form to a fresh first step: the New title, Previous disabled,
        /// Next and Save Draft enabled, and UpdateUrl raised.
        /// </summary>
        public async Task DeleteDraft()
        {
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;
            try
            {
                bool confirm = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteDraftMsg, AppResources.StringYes, AppResources.StringNo);

                if (confirm)
                {
                    await _trackerService.DeleteTrackerDraft(TrackerId);
                    await ShowSuccess();

                    ShowDraftDelete = false;
                    NewTabTitle = AppResources.StringNew;
                    // The screens behind the modal are refreshed so their draft indicators reflect
                    // the deletion.
                    await RefreshTrackersOnBack();

                    Step = 1;
                    ShowDraftSave = true;
                    PreviousButtonEnabled = false;
                    NextButtonEnabled = true;
                    UpdateUrl = true;
                    // ShowSave is set to false on every confirmed deletion, so the single Save
                    // button stays hidden even for single-step trackers.
                    ShowSave = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - DeleteDraft", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
            IsBusy = false;
        }
        #endregion

        /// <summary>
        /// Called by the hosted page with its current step as text. Convert.ToInt32 turns a null
        /// string into 0, and a non-numeric string throws out of this method, because there is no
        /// catch here. The flags follow the same rules as the step commands. Example with
        /// StepsCount 4 and data 1: Next enabled, Save Draft shown, Previous disabled, and info
        /// shown if the tracker has an info URL.
        /// </summary>
        public void OnJavaScriptCall(string data)
        {
            Step = Convert.ToInt32(data);

            // Next is turned back on for any step before the last, which undoes an earlier disable
            // after the page moves backwards on its own.
            if (Step < this.TrackerInfo.StepsCount)
            {
                NextButtonEnabled = true;
            }

            if (Step == TrackerInfo.StepsCount)
            {
                NextButtonEnabled = false;
                ShowDraftSave = false;
            }
            else
            {
                ShowDraftSave = true;
            }

            if (Step > 1)
            {
                PreviousButtonEnabled = true;
                ShowInfo = false;
            }
            else
            {
                PreviousButtonEnabled = false;
                ShowInfo = _hasInfo;
            }
        }
    }
}
