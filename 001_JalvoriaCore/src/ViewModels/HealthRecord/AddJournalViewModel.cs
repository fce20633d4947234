/*
 * Drives the journal entry screen, which shows a web form in a WebView and saves it by running
 * script inside the page. The same form serves add and edit: InitializeAsync takes an entry id
 * from the navigation argument and uses it to choose the form address and the title, and to decide
 * whether delete is offered. Save and delete share the IsClicked guard, the success message and
 * NavigateToListing. NavigateToListing closes this modal and then refreshes or replaces the page
 * that lay beneath it. The hosting view has to assign EvaluateJavascript before any save can run.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Journal;
using Xamarin.Forms;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System.Windows.Input;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.ViewModels.Utility;

using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddJournalViewModel : ViewModelBase
    {
        private IJournalService _JournalService;
        private bool _deleteVisible;
        /// <summary>
        /// Runs a script in the hosted page and returns its result as text. The submit function's
        /// reply is how this class learns whether the save worked.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Static, so every instance shares the service resolved by the most recent constructor
        /// call.
        /// </summary>
        private static INavigationService _navigationService;
        /// <summary>
        /// Holds the raw text returned by the submit script, whether or not it signals success.
        /// </summary>
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address; edit mode appends the entry id as a query parameter.
        /// </summary>
        public string _addJournalUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddJournal.aspx";
        public string _addJournalSource = string.Empty;
        public string _JournalId = string.Empty;
        private string _viewTitle = string.Empty;
        /// <summary>
        /// Set only when the screen was opened from the daily feed, so that feed can be reloaded
        /// with the same arguments afterwards.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;

        public AddJournalViewModel(IJournalService JournalService)
        {
            _JournalService = JournalService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }
        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }
        /// <summary>
        /// True only in edit mode, because an entry that has not been saved yet has nothing to
        /// delete.
        /// </summary>
        public bool DeleteVisible
        {
            get
            {
                return _deleteVisible;
            }
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }
        public string ViewTitle
        {
            get
            {
                return _viewTitle;
            }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }
        public string IsSaved
        {
            get { return _isSaved; }
            set { _isSaved = value; RaisePropertyChanged(() => IsSaved); }
        }
        public string JournalId
        {
            get { return _JournalId; }
            set { _JournalId = value; RaisePropertyChanged(() => JournalId); }
        }
        public string AddJournalSource
        {
            get { return _addJournalSource; }
            set { _addJournalSource = value; RaisePropertyChanged(() => AddJournalSource); }
        }
        #region ICommands

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Runs when the web page finishes loading; clears the busy state and marks the screen as
        /// loaded.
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
                await EventLogHelper.LogEvent("AddJournalViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        async Task Navigating(WebNavigatingEventArgs param)
        {

        }
        async Task DeleteRecordCommand()
        {
            try
            {
                // An empty id means add mode, so the command does nothing.
                if (JournalId != string.Empty)
                {
                    // Stops a second tap from starting another delete while the first is still
                    // waiting on the dialog or the service.
                    if (IsClicked) return;
                    IsClicked = true;
                    IsBusy = true;
                    var conf = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // Declining only resets the flags, and the form stays open.
                    if (conf)
                    {
                        await _JournalService.DeleteJournal(JournalId);
                        await ShowSuccess();
                        await NavigateToListing();
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception exp)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("JournalsListViewModel - NavigateJournalEditView", exp.ToString(), EventLogSeverity.Error);
            }
        }



        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());
        async Task SaveRecordCommand()
        {

            try
            {
                if (IsClicked) return;
                IsClicked = true;
                IsBusy = true;

                // Any reply containing "success" counts as saved. Any other reply resets the flags
                // and keeps the form on screen.
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception exp)
            {
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("JournalsListViewModel - SaveRecordCommand", exp.ToString(), EventLogSeverity.Error);
            }

        }
        public ICommand CancelCommand => new Command(async () => await Cancel());
        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }
        /// <summary>
        /// Runs the same submit, success and navigate flow as SaveRecordCommand, but directly
        /// inside the command.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked == true)
                return;
            IsClicked = true;
            IsBusy = true;

            try
            {
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception exp)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("AddJournalViewModel - EvalJS", exp.ToString(), EventLogSeverity.Error);
            }
        });

        #endregion

        #region Methods
        private async Task NavigateToListing()
        {
            // The modal is closed first, so CurrentPageViewModel refers to the page underneath
            // rather than to this form.
            await _navigationService.RemoveModalAsync();

            ViewModelBase vmLowestBase = _navigationService.CurrentPageViewModel;

            // An empty-state page is replaced: the journal list is pushed, and the empty page is
            // then dropped from the back stack so Back skips it.
            if (vmLowestBase.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<JournalListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (vmLowestBase.GetType() == typeof(Dashboard.TodayFeedViewModel))
            {
                // The daily feed reloads with the arguments it originally passed in.
                await vmLowestBase.Reload(TodayNavArgs);
            }
            else
            {
                // Any other page, such as the journal list, reloads itself without arguments.
                await vmLowestBase.Reload();
            }
        }
        public override async Task InitializeAsync(object navigationData)
        {
            // Either argument type supplies the entry id. Any other argument, including null,
            // leaves JournalId empty and the screen in add mode.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                JournalId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var _customData = (CustomDataType1)(navigationData);
                JournalId = _customData.Id;
            }


            if (!string.IsNullOrWhiteSpace(JournalId))
            {
                // For example, id 42 yields the base address followed by ?JournalId=42, together
                // with the edit title and a visible delete button.
                AddJournalSource = _addJournalUrl + "?JournalId=" + JournalId;
                ViewTitle = AppResources.AddJournalViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddJournalSource = _addJournalUrl;
                ViewTitle = AppResources.AddJournalViewTitle;
                DeleteVisible = false;
            }
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
