/*
 * Drives a modal page that hosts a procedure add/edit web form and lets the patient save or delete
 * the record. InitializeAsync turns the navigation data into a procedure id, and whether the id is
 * blank decides between add mode and edit mode. Every successful save or delete goes through
 * NavigateToListing with "true". That call registers a reminder refresh on the App and then
 * refreshes or replaces the page beneath, passing "true" along. This page has no tracker or
 * COVID-19 handling.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Procedure;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddProcedureViewModel : ViewModelBase
    {

        /// <summary>
        /// The view must assign this delegate before a save, because it is called without a null
        /// check.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        public string _isSaved = string.Empty;

        /// <summary>
        /// Only read. InitializeAsync creates a new string when it adds the query, so this base
        /// address never changes.
        /// </summary>
        public string _addProcedureUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddProcedure.aspx";

        public string _addProcedureSource = string.Empty;

        public string _procedureId = string.Empty;

        IProcedureService _procedureService;

        bool _deleteVisible;

        /// <summary>
        /// Because this field is static, it is shared by all instances and replaced by every
        /// constructor call.
        /// </summary>
        static INavigationService _navigationService;

        string _viewTitle = string.Empty;

        /// <summary>
        /// Set only when the page was opened from the Today feed. NavigateToListing hands it back
        /// when that feed reloads.
        /// </summary>
        TodayNavigationArgs _todayNavArgs;

        public AddProcedureViewModel(IProcedureService procedureService)
        {
            _procedureService = procedureService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public TodayNavigationArgs TodayNavArgs { get => _todayNavArgs; set => _todayNavArgs = value; }

        public bool DeleteVisible
        {
            get => _deleteVisible;
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved { get => _isSaved; set { _isSaved = value; RaisePropertyChanged(() => IsSaved); } }

        public string ProcedureId { get => _procedureId; set { _procedureId = value; RaisePropertyChanged(() => ProcedureId); } }

        public string AddProcedureSource { get => _addProcedureSource; set { _addProcedureSource = value; RaisePropertyChanged(() => AddProcedureSource); } }

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Runs once the web view has loaded the form. It clears IsBusy and marks the page as
        /// loaded.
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
                await EventLogHelper.LogEvent("AddProcedureViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// Does nothing in add mode, where ProcedureId is empty. Answering "No" to the dialog skips
        /// the delete and only resets the flags.
        /// </summary>
        async Task DeleteRecordCommand()
        {
            try
            {
                if (ProcedureId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    if (await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
                    {
                        await _procedureService.DeleteProcedure(ProcedureId);
                        await ShowSuccess();
                        // The "true" string is the reminder flag that NavigateToListing checks and
                        // passes on.
                        await NavigateToListing("true");
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ProceduresListViewModel - DeleteRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        /// <summary>
        /// Stays on the form unless the reply contains "success" as a case-sensitive substring.
        /// Every successful save takes the same listing path, because there is no tracker mode.
        /// </summary>
        async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;
                IsBusy = true;

                string isSaved = await EvaluateJavascript("submitWebViewForm();");
                
                IsSaved = isSaved;

                if (isSaved.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing("true");
                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ProceduresListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Follows the same submit flow as SaveRecordCommand.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked)
                return;

            IsClicked = true;
            IsBusy = true;

            try
            {
                string isSaved = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = isSaved;

                if (isSaved.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing("true");
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddProcedureViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        });

        /// <summary>
        /// After closing the modal, this looks only at CurrentPageViewModel, so a modal page
        /// beneath is never checked. If updateReminders is anything other than "true", no reminder
        /// handler is registered and the value is still passed on.
        /// </summary>
        async Task NavigateToListing(string updateReminders)
        {
            await _navigationService.RemoveModalAsync();

            var lastPageViewModelBase = _navigationService.CurrentPageViewModel;

            if (updateReminders == "true")
            {
                // Registers a handler on the App that runs LocalReminder.UpdateAll whenever the
                // "OnProcedureUpdated" message is sent. This method only subscribes; it does not
                // send the message.
                MessagingCenter.Unsubscribe<App>((App)Application.Current, "OnProcedureUpdated");
                MessagingCenter.Subscribe<App>((App)Application.Current, "OnProcedureUpdated", async (sender) =>
                {
                    await LocalReminder.UpdateAll();
                });
            }

            if (lastPageViewModelBase.GetType() == typeof(NoDataViewModel))
            {
                // An empty-state page is replaced by the procedures list, which receives the
                // reminder flag, and the last back-stack entry is then removed.
                await NavigationService.NavigateToAsync<ProceduresListViewModel>(updateReminders);
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (lastPageViewModelBase.GetType() == typeof(TodayFeedViewModel))
            {
                // The Today feed reloads with its own arguments rather than the reminder flag.
                // Every other page reloads with updateReminders.
                await lastPageViewModelBase.Reload(TodayNavArgs);
            }
            else
                await lastPageViewModelBase.Reload(updateReminders);
        }

        /// <summary>
        /// Unlike the symptom and side-effect pages, a plain string here is the procedure id
        /// itself, not a navigation action. Other data leaves ProcedureId empty, which means add
        /// mode.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {

            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                ProcedureId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var postData = (CustomDataType1)navigationData;
                ProcedureId = postData.Id;
            }
            else if (navigationData is string)
            {
                ProcedureId = (string)navigationData;
            }

            // For example, the id "15" gives "…AddProcedure.aspx?ProcedureId=15", the edit title
            // and a visible delete button. A blank or whitespace-only id gives the bare address,
            // the add title and no delete button.
            if (!string.IsNullOrWhiteSpace(ProcedureId))
            {
                AddProcedureSource = _addProcedureUrl + "?ProcedureId=" + ProcedureId;
                ViewTitle = AppResources.AddProcedureViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddProcedureSource = _addProcedureUrl;
                ViewTitle = AppResources.AddProcedureViewTitle;
                DeleteVisible = false;
            }
            await base.InitializeAsync(navigationData);
        }
    }
}
