/*
 * Shows the history of a lab test's results in a web page and lets the user edit or delete an
 * entry there. PreInitializeAsync picks the page: the history list for a plain id, or the editor
 * for one entry when Today navigation arguments are given. InitializeAsync then loads the test
 * name for the title, so it relies on the LabTestId set in that earlier step. As the web view
 * moves between the list and the editor, Navigating updates the subtitle and edit mode from the
 * URL. Save, delete and cancel run scripts in the page, then refresh the page beneath and, when
 * opened from Today, close the modal.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Resx;

using Xamarin.Forms;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.LabTests
{
	public class LabTestHistoryViewModel : ViewModelBase
    {
		#region Members
        /// <summary>
        /// Runs a script in the web page and returns the result as text. It is assigned from
        /// outside and called by every action command without a null check.
        /// </summary>
        public Func<string, Task<string>> EvaluateHistoryJavascript { get; set; }
       
        /// <summary>
        /// True while the web page shows the entry editor rather than the list. It is set from the
        /// navigation arguments and from the URL in Navigating, and cleared after a successful save
        /// or delete and after a cancel made outside the Today case.
        /// </summary>
        bool _isEditingView;
        string _labTestHistorySource = string.Empty;
        string _labTestHistoryUrl = string.Empty;
        string _labTestId = string.Empty;
        string _pageTitle = string.Empty;
        string _pageSubTitle = string.Empty;

        private ILabTestService _labTestService;
        #endregion

        #region Ctor & Init
        public LabTestHistoryViewModel(ILabTestService labTestService)
        {
            _labTestService = labTestService;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Not null only when the page is opened with TodayNavigationArgs. In that case save,
        /// delete and cancel close the modal, and the arguments are passed to the Today feed
        /// reload.
        /// </summary>
        Helpers.Navigation.TodayNavigationArgs _todayNavArgs;
        public Helpers.Navigation.TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }

        public string PageTitle
        {
            get { return _pageTitle; }

            set
            {
                _pageTitle = value;

                RaisePropertyChanged(() => PageTitle);
            }

        }
        public string PageSubTitle
        {
            get { return _pageSubTitle; }

            set
            {
                _pageSubTitle = value;
                RaisePropertyChanged(() => PageSubTitle);
            }
        }

        public string LabTestHistorySource
        {
            get { return _labTestHistorySource; }

            set
            {
                _labTestHistorySource = value;
                RaisePropertyChanged(() => LabTestHistorySource);
            }
        }

        public string LabTestHistoryUrl
        {
            get { return _labTestHistoryUrl; }
            set { _labTestHistoryUrl = value; }
        }

        public string LabTestId
        {
            get { return _labTestId; }
            set
            {
                _labTestId = value;
                RaisePropertyChanged(() => LabTestId);
            }
        }

        public bool IsEditingView
        {
            get { return _isEditingView; }
            set
            {
                _isEditingView = value;
                RaisePropertyChanged(() => IsEditingView);
            }
        }
        #endregion

        #region Commands
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) =>
                {
                    await Navigating(param);
                });
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// A second tap while a save is running returns at once. Only a result that contains
        /// success leads to the confirmation, the refresh and leaving edit mode. Exceptions are
        /// logged, and both flags are reset either way.
        /// </summary>
        public ICommand JsActionUpdateSaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;
                    try
                    {
                        if ((await EvaluateHistoryJavascript("actionSave();")).Contains("success"))
                        {
                            await ShowSuccess();
                            await RefreshBasePage();
                            IsEditingView = false;
                            
                            // When opened from Today the page only edits a single entry, so it
                            // closes after a successful save.
                            if (TodayNavArgs != null)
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
            }
        }

        /// <summary>
        /// Follows the same flow as save but runs the page's delete action; edit mode is cleared
        /// after the modal is closed, when there is one to close.
        /// </summary>
        public ICommand JsActionDeleteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;
                    try
                    {
                        if ((await EvaluateHistoryJavascript("actionDelete();")).Contains("success"))
                        {
                            await ShowSuccess();
                            await RefreshBasePage();

                            if (TodayNavArgs != null)
                            {
                                await NavigationService.RemoveModalAsync();
                            }

                            IsEditingView = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionDeleteCommand", ex.ToString(), EventLogSeverity.Error);
                    }
                    IsClicked = false;
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// In the Today case the modal closes and no script runs. Otherwise the page's cancel
        /// action runs, and edit mode is cleared whatever it returns.
        /// </summary>
        public ICommand JsActionUpdateCancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (TodayNavArgs != null)
                        {
                            await NavigationService.RemoveModalAsync();
                            return; //return, Tracker VIew modal is removed from clicking from today cards
                        }

                        await EvaluateHistoryJavascript("actionCancel();");
                        IsEditingView = false;
                    }
                    catch (Exception ex)
                    {
                        await EventLogHelper.LogEvent("TrackerEntryViewModel - JsActionCancelCommand", ex.ToString(), EventLogSeverity.Error);
                    }
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs before InitializeAsync and sets the LabTestId that the lookup there needs. With
        /// Today arguments carrying Id and EntryId, the URL is the entry editor with
        /// ShowHistory=false and both ids, and edit mode starts on. A plain string gives the
        /// history list URL. Any other data leaves the URL empty.
        /// </summary>
        public async override Task PreInitializeAsync(object navigationData)
        {
            if (navigationData is string)
            {
                LabTestId = navigationData as string;
                LabTestHistoryUrl = $"{GlobalSetting.WebsiteUrl}/Mobile/Tracker/LabTestHistory.aspx?LabTestId={LabTestId}";
            }
            else if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                LabTestId = TodayNavArgs.Id;
                LabTestHistoryUrl = $"{GlobalSetting.WebsiteUrl}/Mobile/Tracker/LabTestEntry.aspx?ShowHistory=false&LabTestId={LabTestId}&EntryId={TodayNavArgs.EntryId}";
                IsEditingView = true;
            }

            LabTestHistorySource = LabTestHistoryUrl;

            await base.PreInitializeAsync(navigationData);
        }

        public async override Task InitializeAsync(object navigationData)
        {
            var entity = await _labTestService.GetLabTestById(LabTestId);
            PageTitle = entity.Name;
            // The subtitle matches the starting page: the edit title for the Today editor, the
            // history title for the list.
            if (TodayNavArgs != null)
            {
                PageSubTitle = AppResources.StringEdit;
            }
            else
            {
                PageSubTitle = AppResources.LabTestHistoryViewTitle;
            }

            await base.InitializeAsync(navigationData);
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
			//Can't use NavigationArgs, currently browsing another webpage and url changing event is triggered.
			//Have to do this hard-coded url check for different tabs
			try
            {
                //Edit history entry
                if (param.Url.Contains("/Mobile/Tracker/LabTestEntry.aspx"))
                {
                    PageSubTitle = AppResources.StringEdit;
                    IsEditingView = true;
                }
                else if (param.Url.Contains("/Mobile/Tracker/LabTestHistory.aspx"))
                {
                    PageSubTitle = AppResources.LabTestHistoryViewTitle;
                    IsEditingView = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(LabTestHistoryViewModel) + " - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            // IsClicked is cleared on every navigation, including URLs that match neither page.
            IsClicked = false;
        }

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Navigated only clears the busy state and marks the page as loaded.
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(LabTestHistoryViewModel) + " - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

		/// <summary>
		/// Uses CurrentPageViewModel only, unlike the entry page, which checks for a modal first. A
		/// NoData page is replaced by navigating to the journal list and removing the last
		/// back-stack entry. The Today feed reloads with the stored arguments, and any other page
		/// reloads with none.
		/// </summary>
		async Task RefreshBasePage()
		{
			//Go back to Journal or Measurement or Trackers pages and refresh it
			var currentVM = NavigationService.CurrentPageViewModel;

            switch (currentVM.GetType().Name)
            {
                case nameof(Utility.NoDataViewModel):
                    await NavigationService.NavigateToAsync<ViewModels.HealthRecord.JournalListViewModel>();
                    await NavigationService.RemoveLastFromBackStackAsync();
                    break;
                case nameof(ViewModels.Dashboard.TodayFeedViewModel):
                    await currentVM.Reload(TodayNavArgs);
                    break;
                default:
                    await currentVM.Reload();
                    break;
            }
        }
        #endregion
    }
}
