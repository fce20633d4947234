/*
 * Drives a modal page that hosts a side-effect add/edit web form and lets the patient save or
 * delete the record. InitializeAsync pulls either a record id or a navigation action from the
 * navigation data. Whether a non-blank id was found decides between edit mode (id in the address,
 * edit title, delete shown) and add mode. Saving calls the form's submit script through
 * EvaluateJavascript and treats a reply containing "success" as done. NavigateToListing then
 * closes the modal and refreshes or replaces the page beneath, while IsClicked and IsBusy block
 * overlapping taps.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.SideEffect;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddSideEffectViewModel : ViewModelBase
    {

        /// <summary>
        /// The hosting view must assign this before any save. It is invoked without a null check.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        public string _isSaved = string.Empty;

        /// <summary>
        /// Never modified. InitializeAsync builds AddSideEffectSource from it as a new string, so
        /// repeated initialisation always starts from the same base address.
        /// </summary>
        public string _addSideEffectUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddSideEffect.aspx";

        public string _addSideEffectSource = string.Empty;

        public string _sideEffectId = string.Empty;

        ISideEffectService _sideEffectService;

        bool _deleteVisible;

        /// <summary>
        /// Because this field is static, all instances share one reference, and each constructor
        /// overwrites it with the service resolved from ViewModelLocator.
        /// </summary>
        static INavigationService _navigationService;

        string _viewTitle = string.Empty;

        /// <summary>
        /// Only "AddTracker" changes behaviour: after a successful save, the modal just closes and
        /// the page beneath is not refreshed.
        /// </summary>
        public string _navigationAction = string.Empty;

        TodayNavigationArgs _todayNavArgs;

        public AddSideEffectViewModel(ISideEffectService sideEffectService)
        {
            _sideEffectService = sideEffectService;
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

        public string SideEffectId { get => _sideEffectId; set { _sideEffectId = value; RaisePropertyChanged(() => SideEffectId); } }

        public string AddSideEffectSource { get => _addSideEffectSource; set { _addSideEffectSource = value; RaisePropertyChanged(() => AddSideEffectSource); } }

        public string NavigationAction { get => _navigationAction; set => _navigationAction = value; }

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// Fires when the web view has loaded the form. It clears the busy indicator and marks the
        /// page as loaded.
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
                await EventLogHelper.LogEvent("AddSideEffectViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// Does nothing while SideEffectId is empty, which is the case in add mode. The IsClicked
        /// guard comes after that check and is set before the dialog opens, so a second tap while
        /// the dialog is showing returns early.
        /// </summary>
        async Task DeleteRecordCommand()
        {
            try
            {
                if (SideEffectId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    // If the patient answers "No", deletion and navigation are skipped and only
                    // the flags are reset below.
                    if (await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo))
                    {
                        await _sideEffectService.DeleteSideEffect(SideEffectId);
                        await ShowSuccess();
                        await NavigateToListing();
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("AddSideEffectViewModel - DeleteRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        /// <summary>
        /// Keeps the page open unless the script's reply contains "success" as a case-sensitive
        /// substring. Even a failed reply is stored in IsSaved.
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

                    if (NavigationAction == "AddTracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else
                    {
                        await NavigateToListing();
                    }
                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("AddSideEffectViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Follows the same submit flow as SaveRecordCommand, logging any exception and resetting
        /// the flags.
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

                    if (NavigationAction == "AddTracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else
                    {
                        await NavigateToListing();
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddSideEffectViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        });

        /// <summary>
        /// Closing the modal first makes the navigation service report the page underneath.
        /// titlePage is true when that page is in the modal stack and false when the regular stack
        /// has to be used instead. An unmatched page type just reloads.
        /// </summary>
        async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();

            bool titlePage = true;

            var lastPageViewModelBase = _navigationService.CurrentModalPageViewModel;

            if (lastPageViewModelBase == null)
            {
                lastPageViewModelBase = _navigationService.CurrentPageViewModel;
                titlePage = false;
            }

            if (lastPageViewModelBase.GetType() == typeof(NoDataViewModel) && !titlePage)
            {
                // An empty-state page in the regular stack is replaced by the side-effects list,
                // and the last back-stack entry is then removed.
                await NavigationService.NavigateToAsync<SideEffectsListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (lastPageViewModelBase.GetType() == typeof(NoDataViewModel) && titlePage)
            {
                // An empty-state modal is closed, and the side-effects list opens in its place as
                // a modal.
                await _navigationService.RemoveModalAsync();
                await NavigationService.NavigateToModalAsync<SideEffectsListViewModel>();
            }
            else if (lastPageViewModelBase.GetType() == typeof(TodayFeedViewModel))
            {
                // The Today feed is reloaded with the arguments it supplied when it opened this
                // page.
                await lastPageViewModelBase.Reload(TodayNavArgs);
            }
            else
                await lastPageViewModelBase.Reload();
        }

        async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveModalAsync();
        }

        /// <summary>
        /// TodayNavigationArgs and CustomDataType1 each supply a record id. A string is stored as
        /// NavigationAction and leaves SideEffectId empty. Any other data leaves SideEffectId at
        /// its initial empty value, which means add mode.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {

            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                SideEffectId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var postData = (CustomDataType1)navigationData;
                SideEffectId = postData.Id;
            }
            else if (navigationData is string)
            {
                NavigationAction = (string)navigationData;
            }

            // For example, CustomDataType1 with Id "7" gives "…AddSideEffect.aspx?SideEffectId=7",
            // the edit title and a visible delete button. An id that is empty or only whitespace
            // gives the bare address, the add title and no delete button.
            if (!string.IsNullOrWhiteSpace(SideEffectId))
            {
                AddSideEffectSource = _addSideEffectUrl + "?SideEffectId=" + SideEffectId;
                ViewTitle = AppResources.AddSideEffectViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddSideEffectSource = _addSideEffectUrl;
                ViewTitle = AppResources.AddSideEffectViewTitle;
                DeleteVisible = false;
            }

            await base.InitializeAsync(navigationData);
        }
    }
}
