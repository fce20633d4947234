/*
 * Drives a web-view screen that shows a tracker's history or one of its entries and relays the
 * user's commands to scripts in that page. InitializeAsync turns the navigation data into the
 * start URL and loads the tracker's definition, which sets the title and the step-button mode.
 * After that, the web view's Navigating and Navigated callbacks update the editing flags, or
 * cancel the page's links to health-record and image pages and open native modal pages in their
 * place. Save, delete, cancel and step commands call page functions through
 * EvaluateHistoryJavascript and act on the text the page returns. When an entry is saved or
 * deleted, the page underneath is reloaded or marked for reload, which depends on where this
 * screen was opened from.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerHistoryViewModel : ViewModelBase, IJavaScriptHandler
    {
        #region Declarations

        private readonly ITrackerService _trackerService;
        private TodayNavigationArgs _todayNavArgs;
        private bool _isEditingView = false;
        private bool _isHistoryEditingView = false;
        private bool _showStepsButton = false;
        private bool _previousButtonEnabled = false;
        private bool _isHealthRecordSource = false;
        private TrackerInfo _trackerInfo;
        /// <summary>
        /// Script runner supplied from outside this class; every command below awaits it and reads
        /// its string result. If it is unset, calling it throws inside each command's try block, so
        /// the exception is logged and nothing else happens.
        /// </summary>
        public Func<string, Task<string>> EvaluateHistoryJavascript { get; set; }
        private string _trackerHistorySource = string.Empty;
        private string _trackerHistoryUrl = string.Empty;
        private string _trackerId = string.Empty;
        private string _pageTitle = string.Empty;
        private string _pageSubTitle = string.Empty;
        private bool _isEditFromHealthRecord = false;
        private bool _showDelete = false;
        /// <summary>
        /// Save starts visible; InitializeAsync hides it for trackers with more than one step, and
        /// the entry checks can hide it again.
        /// </summary>
        private bool _showSave = true;
        private bool _nextButtonEnabled = true;
        /// <summary>
        /// Step is 1-based. It holds the form page the web view is on and is checked against
        /// TrackerInfo.StepsCount by the step commands and by OnJavaScriptCall.
        /// </summary>
        private int _step = 1;
        bool isImageSelected = false;
        #endregion

        #region Constructor
        public TrackerHistoryViewModel(ITrackerService trackerService)
        {            
            _trackerService = trackerService;
        }
        #endregion

        #region Properties
        public TrackerInfo TrackerInfo
        {
            get
            {
                return _trackerInfo;
            }
            set
            {
                _trackerInfo = value;
                RaisePropertyChanged(() => TrackerInfo);
            }
        }

        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }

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

        public string PageSubTitle
        {
            get
            {
                return _pageSubTitle;
            }

            set
            {
                _pageSubTitle = value;
                RaisePropertyChanged(() => PageSubTitle);
            }
        }

        public bool IsImageSelected
        {
            get { return isImageSelected; }
            set { isImageSelected = value; }
        }

        /// <summary>
        /// This is the value the view binds to, so setting it raises PropertyChanged.
        /// TrackerHistoryUrl below raises nothing and only holds the last computed URL for reading
        /// back.
        /// </summary>
        public string TrackerHistorySource
        {
            get
            {
                return _trackerHistorySource;
            }
            set
            {
                _trackerHistorySource = value;
                RaisePropertyChanged(() => TrackerHistorySource);
            }
        }

        public string TrackerHistoryUrl
        {
            get
            {
                return _trackerHistoryUrl;
            }
            set
            {
                _trackerHistoryUrl = value;
            }
        }

        public string TrackerId
        {
            get
            {
                return _trackerId;
            }
            set
            {
                _trackerId= value;
                RaisePropertyChanged(() => TrackerId);
            }
        }

        public bool IsEditingView
        {
            get
            {
                return _isEditingView;
            }
            set
            {
                _isEditingView = value;
                RaisePropertyChanged(() => IsEditingView);
            }
        }

        public bool IsEditFromHealthRecord
        {
            get
            {
                return _isEditFromHealthRecord;
            }
            set
            {
                _isEditFromHealthRecord = value;
            }
        }

        public bool IsHealthRecordSource
        {
            get
            {
                return _isHealthRecordSource;
            }
            set
            {
                _isHealthRecordSource = value;
            }
        }

        public int Step
        {
            get
            {
                return _step;
            }
            set
            {
                _step = value;
                RaisePropertyChanged(() => Step);
            }
        }


        public bool ShowStepsButton
        {
            get
            {
                return _showStepsButton;
            }
            set
            {
                _showStepsButton = value;
                RaisePropertyChanged(() => ShowStepsButton);
            }
        }

        public bool ShowSave
        {
            get
            {
                return _showSave;
            }
            set
            {
                _showSave = value;
                RaisePropertyChanged(() => ShowSave);
            }
        }

        public bool NextButtonEnabled
        {
            get
            {
                return _nextButtonEnabled;
            }
            set
            {
                _nextButtonEnabled = value;
                RaisePropertyChanged(() => NextButtonEnabled);
            }
        }


        public bool PreviousButtonEnabled
        {
            get
            {
                return _previousButtonEnabled;
            }
            set
            {
                _previousButtonEnabled = value;
                RaisePropertyChanged(() => PreviousButtonEnabled);
            }
        }

        public bool ShowDelete
        {
            get
            {
                return _showDelete;
            }
            set
            {
                _showDelete = value;
                RaisePropertyChanged(() => ShowDelete);
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read of these command properties builds a new Command, so any guard between calls
        /// lives in base-class state such as IsClicked, not in the Command object.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Passes the image URL to the page's loadTrackerImage function as a quoted script
        /// argument. IsImageSelected is set only when the call returns without throwing.
        /// </summary>
        public ICommand JsActionHistoryLoadTrackerImageCommand => new Command(async (imageUrl) =>
        {
            try
            {
                IsBusy = true;
                // Backslashes are doubled before single quotes are escaped so the script string
                // stays valid; reversing the order would double the backslash added in front of
                // each quote. Example: a'b\c becomes a\'b\\c. A null argument skips both replaces,
                // and concatenating null gives loadTrackerImage('').
                string result = await EvaluateHistoryJavascript("loadTrackerImage('" + imageUrl?.ToString()?.Replace("\\", "\\\\").Replace("'", "\\'") + "');");
                IsImageSelected = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionHistoryLoadTrackerImageCommand", ex.ToString(), EventLogSeverity.Error);
            }

            // Runs after both the success path and the logged failure, so the busy indicator is
            // always cleared.
            IsBusy = false;
        });

        /// <summary>
        /// Same quoting as the load command, but it calls the page's deleteTrackerImage. The result
        /// is not checked and no flag changes.
        /// </summary>
        public ICommand JsActionHistoryDeleteTrackerImageCommand => new Command(async (imageUrl) =>
        {
            try
            {
                IsBusy = true;
                string result = await EvaluateHistoryJavascript("deleteTrackerImage('" + imageUrl?.ToString()?.Replace("\\", "\\\\").Replace("'", "\\'") + "');");
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionHistoryLoadTrackerImageCommand", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        });

        /// <summary>
        /// Asks the page to save. Only a result containing "success" triggers the success message,
        /// the reload of the screen below, and leaving edit mode.
        /// </summary>
        public ICommand JsActionUpdateSaveCommand => new Command(async () =>
        {
            // IsClicked drops repeated taps while a save is still running; it is cleared after the
            // try/catch.
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;
            try
            {
                var result = await EvaluateHistoryJavascript("actionSave();");
                // A null result throws here; the exception is caught and logged like any other
                // failure.
                if (result.Contains("success"))
                {                    
                    await ShowSuccess();
                    await RefreshTrackersOnBack();
                    IsEditingView = false;

                    // Screens opened from a health record or from the Today feed were pushed
                    // modally, so they are closed after a save. A history screen stays open and
                    // goes back to history mode.
                    if (IsEditFromHealthRecord || TodayNavArgs != null)
                    {
                        await NavigationService.RemoveModalAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionUpdateSaveCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
            IsBusy = false;
        });

        /// <summary>
        /// Deletes the open entry after the user confirms it. Its uploaded images are then removed
        /// on the server through the tracker service.
        /// </summary>
        public ICommand JsActionDeleteCommand => new Command(async () =>
        {
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;

            try
            {
                // Tapping No skips everything else, and the finally-style reset at the end still
                // clears IsClicked and IsBusy.
                bool answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                if (answer)
                {
                    // The image ids are read before actionDelete runs, and they are only used
                    // after the page reports success.
                    string imageUrls = await EvaluateHistoryJavascript("getTrackerImageUrls();");
                    // Example: the page returns "id1,id2," with quotes. Trim('"') gives id1,id2,
                    // and TrimEnd(',') gives id1,id2, which splits into two ids. An empty result
                    // gives an empty array, so no images are deleted.
                    imageUrls = imageUrls.Trim('"').TrimEnd(',');
                    string[] imageIdsList = imageUrls.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    var result = await EvaluateHistoryJavascript("actionDelete();");
                    if (result.Contains("success"))
                    {                        
                        // The images are deleted one at a time in order. A failure on one stops
                        // the loop and jumps to the catch, so the success message and refresh are
                        // skipped.
                        foreach (string imageId in imageIdsList)
                        {
                            await _trackerService.DeleteTrackerImage(imageId);
                        }

                        await ShowSuccess();
                        await RefreshTrackersOnBack();

                        if (IsEditFromHealthRecord || TodayNavArgs != null)
                        {
                            await NavigationService.RemoveModalAsync();
                        }

                        IsEditingView = false;
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionDeleteCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
            IsBusy = false;
        });

        /// <summary>
        /// Cancel has no IsClicked guard and does not set IsBusy.
        /// </summary>
        public ICommand JsActionUpdateCancelCommand => new Command(async () =>
        {
            try
            {
                // A modal edit screen is simply closed. The page's actionCancel only runs when the
                // screen was opened from tracker history.
                if (IsEditFromHealthRecord || TodayNavArgs != null)
                {
                    await NavigationService.RemoveModalAsync();
                    return;
                }

                await EvaluateHistoryJavascript("actionCancel();");
                IsEditingView = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionCancelCommand", ex.ToString(), EventLogSeverity.Error);
            }
        });

        /// <summary>
        /// Moves a multi-step form forward. The page decides whether the move is allowed, and the
        /// page's current step is then read back into Step.
        /// </summary>
        public ICommand NextStepCommand => new Command(async () =>
        {
            if (IsClicked)
                return;

            IsClicked = true;
            try
            {
                // INSTRUCT TO NEXT PAGE
                if (Step < TrackerInfo.StepsCount)//Current step < total Steps
                {
                    // actionNext runs only while Step is below StepsCount. Only the exact text
                    // "true" causes the step to be read again. The reply of getCurrentStep must be
                    // an integer string; otherwise int.Parse throws and the exception is logged.
                    var result = await EvaluateHistoryJavascript("actionNext();");
                    NextButtonEnabled = true;

                    if (result == "true")
                    {
                        var step = await EvaluateHistoryJavascript("getCurrentStep();");
                        Step = int.Parse(step);
                    }
                }


                // Example: StepsCount 3 and Step 2. actionNext returns "true" and getCurrentStep
                // returns "3", so Step becomes 3, Next is disabled and Previous is enabled.
                if (Step == TrackerInfo.StepsCount)
                    NextButtonEnabled = false;

                // BUTTON ENABLES
                if (Step > 1)
                    PreviousButtonEnabled = true;
                else
                    PreviousButtonEnabled = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - NextStepCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        });

        /// <summary>
        /// Moves back one form page, but only when past the first step. The step number always
        /// comes from getCurrentStep, whatever actionPrevious returns.
        /// </summary>
        public ICommand PreviousStepCommand => new Command(async () =>
        {
            if (IsClicked)
                return;

            IsClicked = true;
            try
            {
                // INSTRCTS TO PREVIOUS PAGE
                // Check if not on first step
                if (Step > 1)
                {                    
                    // Example: StepsCount 3 and Step 3. actionPrevious runs and getCurrentStep
                    // returns "2", so Step becomes 2 and both Next and Previous are enabled.
                    var result = await EvaluateHistoryJavascript("actionPrevious();");
                    NextButtonEnabled = true;

                    var step = await EvaluateHistoryJavascript("getCurrentStep();");
                    Step = int.Parse(step);
                }

                if (Step == TrackerInfo.StepsCount)
                    NextButtonEnabled = true;

                // BUTTON ENABLES
                if (Step > 1)
                    PreviousButtonEnabled = true;
                else
                    PreviousButtonEnabled = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerEntryViewModel - PreviousStepCommand", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        });

        #endregion

        #region Methods

        /// <summary>
        /// Sets TrackerId and the web view URL from the navigation data. A string is taken as the
        /// tracker id, CustomDataType1 marks a health-record source, and TodayNavigationArgs is
        /// kept for the edit URL and for later reloads. Any other type leaves TrackerId empty.
        /// </summary>
        public async Task InitializeData(object navigationData)
        {
            CustomDataType1 customDataType1 = null;
            if (navigationData is string)
            {
                TrackerId = navigationData as string;
            }
            else if (navigationData is CustomDataType1)
            {
                customDataType1 = navigationData as CustomDataType1;
                TrackerId = customDataType1.TrackerId;
                IsHealthRecordSource = true;
            }
            else if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs) navigationData;
                TrackerId = TodayNavArgs.Id;
            }

            // This picks one of three URLs. A CustomDataType1 with a non-blank Id other than the
            // listed value opens that entry for editing. Otherwise a TodayNavigationArgs opens its
            // EntryId on an entry page chosen by comparing TrackerId with fixed ids, and anything
            // else opens the tracker's history page.
            if (customDataType1 != null && !string.IsNullOrWhiteSpace(customDataType1.Id) && customDataType1.Id != "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4") //Id is not null, meaning this is an edit from Health Record
            {
                TrackerHistoryUrl = string.Format(GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerEntry.aspx?ShowHistory=false&TrackerId={0}&EntryId={1}", TrackerId, customDataType1.Id);
                IsEditingView = true;
                IsEditFromHealthRecord = true;
            }
            else if (TodayNavArgs != null) //From home, action from health record to entry
            {
                if (TrackerId == "1")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/AllergyTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if(TrackerId == "b7ae49ac-dd5a-4f67-8d53-95e28531b73c")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/SymptomTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}&Covid19=true", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if(TrackerId == "2")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/SymptomTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}&Covid19=false", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if (TrackerId == "3")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/SideEffectTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if (TrackerId == "4")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/ConditionTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if (TrackerId == "5")
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/TreatmentTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                else if(TrackerId =="9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
                {
                    // For this tracker, every hyphen in EntryId becomes a slash before it goes
                    // into the URL, so a-b is sent as a/b. Because TodayNavArgs is set, the
                    // refresh call below goes through ReloadBasePage.
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/NutritionTrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}",
                    GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId.Replace("-", "/"));
                    await RefreshTrackersOnBack();
                }
                else
                    TrackerHistoryUrl = string.Format("{0}/Mobile/Tracker/TrackerEntry.aspx?ShowHistory=false&TrackerId={1}&EntryId={2}", GlobalSetting.WebsiteUrl, TrackerId, TodayNavArgs.EntryId);

                // Every TodayNavArgs branch opens a single entry, so the screen starts in edit
                // mode. IsEditFromHealthRecord stays false, and later closing relies on
                // TodayNavArgs being non-null.
                IsEditingView = true;
            }
            else //New Entry
            {
                // With no entry id the screen starts on history and is not in edit mode.
                TrackerHistoryUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerHistory.aspx?TrackerId=" + TrackerId;
            }

            // The bound source is set once, after the URL is final, so the web view loads a single
            // address.
            TrackerHistorySource = TrackerHistoryUrl;
        }

        /// <summary>
        /// Runs the setup in order. InitializeData must come first because GetTracker needs
        /// TrackerId, and TrackerInfo is needed for the title, the step mode and the step commands.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            var customDataType1 = navigationData as CustomDataType1;

            await InitializeData(navigationData);
            TrackerInfo = await _trackerService.GetTracker(TrackerId);

            // This repeats the edit test from InitializeData. An edit screen gets the edit prefix
            // plus the tracker name and no new subtitle, while a history screen gets the name and
            // the history subtitle.
            if (TodayNavArgs != null || (customDataType1 != null && !string.IsNullOrWhiteSpace(customDataType1.Id) && customDataType1.Id != "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4"))
            {
                PageTitle = AppResources.StringEdit + " " + TrackerInfo.Name;
            }
            else
            {
                PageTitle = TrackerInfo.Name;
                PageSubTitle = AppResources.TrackerHistoryViewTitle;
            }

            // In multi-step trackers the step buttons replace Save. Later checks only ever lower
            // ShowSave, so it stays hidden for these trackers.
            if (TrackerInfo.StepsCount > 1)
            {
                ShowSave = false;
                ShowStepsButton = true;
            }

            // An entry opened here is the web view's own source, which is handed to no Navigating (only the page's own
            // navigations are): its delete and save follow the back end's canEdit here, as Navigating does for a linked entry.
            if (IsEditingView)
            {
                // The entry id is read back from the query string of the URL built in
                // InitializeData.
                var data = await _trackerService.GetTrackerEntry(TrackerId, GenericHelper.GetQueryStringParam(TrackerHistoryUrl, "EntryId"));
                ShowDelete = data.CanEdit;
                ShowSave = ShowSave && data.CanEdit;
            }

            // The base initialisation runs last, after every property here has been set.
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Handles each web-view navigation by the URL's path. Entry and history pages load in
        /// place and only update the flags. The health-record and image links are cancelled and
        /// opened as native modal pages.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                var modalPageViewModel = NavigationService.CurrentModalPageViewModel;

                // Any real page change resets the form to its first step. The two image pages are
                // exempt because they are cancelled below, and the form underneath keeps its step.
                if (!param.Url.Contains("/Tracker/uploadtrackerimage.html") && !param.Url.Contains("/Tracker/viewtrackerimageurl.html"))
                {
                    Step = 1;                               // Reset the step for form
                    PreviousButtonEnabled = false;
                    NextButtonEnabled = true;
                }
                IsBusy = true;

                // An entry page loads normally and puts the screen in edit mode. With an EntryId,
                // delete and save follow the entry's CanEdit flag from the service; without one,
                // delete is shown.
                if (param.Url.Contains("/Mobile/Tracker/TrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/AllergyTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/ConditionTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/TreatmentTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/SideEffectTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/SymptomTrackerEntry.aspx")
                    || param.Url.Contains("/Mobile/Tracker/NutritionTrackerEntry.aspx"))
                {
                    param.Cancel = false;
                    IsEditingView = true;
                    PageSubTitle = AppResources.StringEditEntry;

                    //Displayed history can be edited
                    string trackerUrlEntryId = GenericHelper.GetQueryStringParam(param.Url, "EntryId");
                    if (!string.IsNullOrWhiteSpace(trackerUrlEntryId))
                    {
                        var data = await _trackerService.GetTrackerEntry(TrackerId, trackerUrlEntryId);
                        ShowDelete = data.CanEdit;

                        // ShowSave is only ever lowered here, so a multi-step tracker whose Save
                        // was hidden at start stays hidden.
                        if (ShowSave)
                        {
                            //No need to show save button only in trackers with steps, because no other option
                            ShowSave = data.CanEdit;
                        }
                    }
                    else
                    {
                        //Show Delete button
                        ShowDelete = true;
                    }
                }
                else if (param.Url.Contains("/Mobile/Tracker/TrackerEntry.aspx?TrackerId="))
                {
                    param.Cancel = false;
                    IsEditingView = true;
                    PageSubTitle = AppResources.StringEditEntry;
                }
                else if (param.Url.Contains("/Mobile/Tracker/TrackerHistory.aspx"))
                {
                    // Going back to the history list leaves edit mode. The subtitle is reset by
                    // the check after the if chain.
                    IsEditingView = false;
                    ShowDelete = true;
                }
                else if (param.Url.Contains("/Mobile/HealthRecord/AddCondition.aspx"))
                {
                    // Navigation is cancelled before the IsClicked check, so a repeated tap is
                    // still blocked in the web view but opens no second modal. The early return
                    // leaves IsClicked set.
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    // Each health-record link opens its native page with the "AddTracker"
                    // argument. IsLoaded is cleared first; the Navigated handler sets it again.
                    await NavigationService.NavigateToModalAsync<HealthRecord.AddConditionViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Pages/HealthRecord/Conditions.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.ConditionsListViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Mobile/HealthRecord/AddAllergy.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.AddAllergyViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Pages/HealthRecord/Allergies.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.AllergiesListViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Mobile/HealthRecord/AddSideEffect.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.AddSideEffectViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Pages/HealthRecord/SideEffects.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.SideEffectsListViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Mobile/HealthRecord/AddSymptom.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    // The covid19=true flag is matched without regard to case, because the URL is
                    // lowercased first, and it selects the "AddCovid19Tracker" argument instead.
                    if (param.Url.ToLower().Contains("covid19=true"))
                    {
                        await NavigationService.NavigateToModalAsync<HealthRecord.AddSymptomViewModel>("AddCovid19Tracker");
                    }
                    else
                    {
                        await NavigationService.NavigateToModalAsync<HealthRecord.AddSymptomViewModel>("AddTracker");
                    }

                }
                else if (param.Url.Contains("/Pages/HealthRecord/Symptoms.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked)
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    if(param.Url.ToLower().Contains("covid19=true"))
                    {
                        await NavigationService.NavigateToModalAsync<HealthRecord.SymptomsListViewModel>("AddCovid19Tracker");
                    }
                    else
                    {
                        await NavigationService.NavigateToModalAsync<HealthRecord.SymptomsListViewModel>("AddTracker");
                    }
                }
                else if (param.Url.Contains("/Mobile/HealthRecord/AddMedicine.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.AddMedicineViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Pages/HealthRecord/Medicines.aspx"))
                {
                    param.Cancel = true;

                    if (IsClicked) 
                        return;
                    
                    IsClicked = true;
                    IsLoaded = false;

                    await NavigationService.NavigateToModalAsync<HealthRecord.MedicinesListViewModel>("AddTracker");
                }
                else if (param.Url.Contains("/Tracker/uploadtrackerimage.html"))
                {
                    param.Cancel = true;
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsLoaded = false;                    
                    // The image pages also set IsModal before their modal opens, which the
                    // health-record links do not.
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
                    if (IsEditingView)
                    {
                        // In edit mode the image URL is passed with a "|IsTrackerNewEntryForm"
                        // suffix; in history mode it is passed unchanged.
                        await NavigationService.NavigateToModalAsync<DeleteTrackerImageViewModel>(param.Url + "|IsTrackerNewEntryForm");
                    }
                    else
                    {
                        await NavigationService.NavigateToModalAsync<DeleteTrackerImageViewModel>(param.Url);
                    }
                }

                // This runs for every URL that reaches it, so outside edit mode the history
                // subtitle replaces anything set above.
                if (!IsEditingView)
                {
                    PageSubTitle = AppResources.TrackerHistoryViewTitle;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerHistoryViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // IsBusy is cleared here as well, so it is false even when an early return or an
                // exception leaves the try block.
                IsBusy = false;
            }
            // This is only reached by falling through. An early return after a cancelled link
            // leaves IsClicked true until a later call reaches this line.
            IsClicked = false;
        }

        /// <summary>
        /// Runs when the web view finishes a page: it clears the busy indicator and marks the
        /// screen loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerHistoryViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Brings the screen below up to date after a save or delete. Screens opened from a health
        /// record or from the Today feed use ReloadBasePage; otherwise the handling depends on the
        /// type of the current page's view model.
        /// </summary>
        private async Task RefreshTrackersOnBack()
        {
            if (IsHealthRecordSource || TodayNavArgs != null)
            {
                await ReloadBasePage();
            }
            else
            {
                // A tracker list is reloaded at once. The health-record list view models only have
                // IsLoaded set to false. A null view model or any other type is left alone.
                var BaseViewModel = NavigationService.CurrentPageViewModel;
                if (BaseViewModel != null && BaseViewModel is TrackerViewModel)
                {
                    var viewModel = (BaseViewModel as TrackerViewModel);
                    await viewModel.Reload();
                }
                else if (BaseViewModel != null && BaseViewModel is HealthRecord.AllergiesListViewModel)
                {
                    var viewModel = (BaseViewModel as HealthRecord.AllergiesListViewModel);
                    viewModel.IsLoaded = false;
                }
                else if (BaseViewModel != null && BaseViewModel is HealthRecord.ConditionsListViewModel)
                {
                    var viewModel = (BaseViewModel as HealthRecord.ConditionsListViewModel);
                    viewModel.IsLoaded = false;
                }
                else if (BaseViewModel != null && BaseViewModel is HealthRecord.MedicinesListViewModel)
                {
                    var viewModel = (BaseViewModel as HealthRecord.MedicinesListViewModel);
                    viewModel.IsLoaded = false;
                }
                else if (BaseViewModel != null && BaseViewModel is HealthRecord.SideEffectsListViewModel)
                {
                    var viewModel = (BaseViewModel as HealthRecord.SideEffectsListViewModel);
                    viewModel.IsLoaded = false;
                }
                else if (BaseViewModel != null && BaseViewModel is HealthRecord.SymptomsListViewModel)
                {
                    var viewModel = (BaseViewModel as HealthRecord.SymptomsListViewModel);
                    viewModel.IsLoaded = false;
                }
            }
        }

        /// <summary>
        /// Reloads the page below this modal. The check uses an exact type match, so a subclass of
        /// either named view model falls through to the plain Reload.
        /// </summary>
        public async Task ReloadBasePage()
        {
            var BaseViewModel = NavigationService.CurrentPageViewModel;
            // Calling GetType requires CurrentPageViewModel to be non-null here.
            if (BaseViewModel.GetType() == typeof(Utility.NoDataViewModel))
            {
                //The base page had no records and went back to health record. Removing no data page from back stack, so it goes back.
                await NavigationService.NavigateToAsync<HealthRecord.JournalListViewModel>();
                // This runs after the journal list is pushed, so the page dropped from the back
                // stack is the one pushed before it.
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if(BaseViewModel.GetType() == typeof(Dashboard.TodayFeedViewModel))
            {
                // The Today feed is reloaded with the same arguments that opened this screen.
                await BaseViewModel.Reload(TodayNavArgs);
            }
            else
            {
                await BaseViewModel.Reload();
            }
        }

        /// <summary>
        /// Called by the page with its current step as text. This sets Step and the Next and
        /// Previous buttons by the same rules as the step commands, without running any script.
        /// </summary>
        public void OnJavaScriptCall(string data)
        {
            // Example: StepsCount 4 and data "1" enables Next and disables Previous, while "4"
            // disables Next and enables Previous. A step above StepsCount matches neither Next
            // test, so Next keeps its previous state.
            Step = Convert.ToInt32(data);

            // Json does not provide the next step
            if (Step < TrackerInfo.StepsCount)
                NextButtonEnabled = true;

            // Json does not provide the next step
            if (Step == TrackerInfo.StepsCount)
                NextButtonEnabled = false;

            // BUTTON ENABLES
            if (Step > 1)
                PreviousButtonEnabled = true;
            else
                PreviousButtonEnabled = false;
        }

        #endregion

    }
}
