/*
 * Drives the add/edit condition screen, whose form is a web page in a web view. InitializeAsync
 * reads an id from TodayNavigationArgs or CustomDataType1 to open an existing condition, or reads
 * a navigation action from a plain string. It then sets the page address, title and delete
 * visibility. Save and EvalJS both submit the form through the EvaluateJavascript delegate and
 * treat a reply containing "success" as stored. Delete confirms and then calls the condition
 * service. Afterwards the modal closes and the page beneath is refreshed or replaced by the
 * condition list. When the action is "AddTracker", the modal simply closes. IsClicked and IsBusy
 * guard every command against repeated taps.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Condition;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddConditionViewModel : ViewModelBase
    {
        IConditionService _conditionService;
        bool _deleteVisible;
        /// <summary>
        /// Static field shared across instances; every new instance replaces it with the service
        /// from ViewModelLocator.
        /// </summary>
        private static INavigationService _navigationService;
        /// <summary>
        /// Set only when opened from the today feed, and handed back to that feed's Reload after a
        /// save or delete.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;

        public AddConditionViewModel(IConditionService conditionService)
        {
            _conditionService = conditionService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public TodayNavigationArgs TodayNavArgs { get { return _todayNavArgs; } set { _todayNavArgs = value; } }

        /// <summary>
        /// Set only from a plain string navigation parameter; "AddTracker" changes where a
        /// successful save goes.
        /// </summary>
        public string NavigationAction { get { return _navigationAction; } set { _navigationAction = value; } }
        /// <summary>
        /// Shown only when an existing condition is being edited.
        /// </summary>
        public bool DeleteVisible
        {
            get { return _deleteVisible; }
            set
            {
                _deleteVisible = value;
                RaisePropertyChanged(() => DeleteVisible);
            }
        }

        private string _viewTitle = string.Empty;
        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        /// <summary>
        /// Raw text returned by the submit script, stored on each attempt before success is
        /// checked.
        /// </summary>
        public string _isSaved = string.Empty;
        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }
        /// <summary>
        /// Form page address; an edit adds a ConditionId query parameter.
        /// </summary>
        public string _addConditionUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddCondition.aspx";
        public string _addConditionSource = string.Empty;
        public string _conditionId = string.Empty;
        public string ConditionId
        {
            get { return _conditionId; }
            set
            {
                _conditionId = value;
                RaisePropertyChanged(() => ConditionId);
            }
        }
        public string AddConditionSource
        {
            get { return _addConditionSource; }
            set
            {
                _addConditionSource = value;
                RaisePropertyChanged(() => AddConditionSource);
            }
        }

        /// <summary>
        /// Provided by the view to run a script in the web view and return its string result. The
        /// save paths do not check it for null, so the view must set it first.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _navigationAction = string.Empty;

        #region Commands
        public ICommand DeleteCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await DeleteRecordCommand();
                });
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async param =>
                {
                    await Navigating(param);
                });
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async param =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// Fires after the web page finishes loading, clearing the busy indicator and setting
        /// IsLoaded.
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
                await EventLogHelper.LogEvent("AddConditionViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Empty handler for the navigating event.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        #endregion

        /// <summary>
        /// Does nothing unless ConditionId is non-empty, which means edit mode. The IsClicked guard
        /// sits inside that check, so extra taps during the confirmation dialog return early.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (ConditionId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    bool confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // If the user cancels, nothing is deleted and only the flags are cleared.
                    if (confirmed)
                    {
                        await _conditionService.DeleteCondition(ConditionId);
                        await ShowSuccess();
                        // Navigation follows the completed delete, so a list that is reloaded or
                        // opened no longer shows the condition.
                        await NavigateToListing();
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("ConditionsListViewModel - NavigateConditionEditView", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await SaveRecordCommand();
                });
            }
        }

        /// <summary>
        /// Sends "submitWebViewForm();" to the page and checks whether the reply contains
        /// "success". For example, a reply of "success" closes the form, while any other reply
        /// leaves the modal open for correction. The flags are reset either way.
        /// </summary>
        private async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                    return;

                IsClicked = true;
                IsBusy = true;
                string incomingResult = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = incomingResult;

                if (incomingResult.Contains("success"))
                {
                    await ShowSuccess();
                    // Opened for the tracker: only the modal is closed, and the page beneath is
                    // not reloaded.
                    if (_navigationAction == "AddTracker")
                        await NavigateToAddTracker();
                    else
                        await NavigateToListing();
                }
                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AllergiesListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Cancel();
                });
            }
        }
        private async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Same submit and navigation steps as SaveRecordCommand, repeated inline under another
        /// command name.
        /// </summary>
        public ICommand EvalJS
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        if (IsClicked)
                            return;

                        IsClicked = true;
                        IsBusy = true;
                        string incomingResult = await EvaluateJavascript("submitWebViewForm();");
                        IsSaved = incomingResult;

                        if (incomingResult.Contains("success"))
                        {
                            await ShowSuccess();
                            if (_navigationAction == "AddTracker")
                                await NavigateToAddTracker();
                            else
                                await NavigateToListing();
                        }

                        IsClicked = false;
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        await EventLogHelper.LogEvent("AddConditionViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                        IsClicked = false;
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Closes this modal and then picks the page now on top, a modal page's view model first
        /// and otherwise the current page. A non-modal NoData page is replaced by the condition
        /// list and removed from the back stack. A modal NoData page is closed and the list is
        /// opened as a modal. The today feed reloads with its saved arguments, and any other page
        /// reloads plainly.
        /// </summary>
        private async Task NavigateToListing()
        {
            await _navigationService.RemoveModalAsync();
            var isModal = true;
            ViewModelBase currentPage = _navigationService.CurrentModalPageViewModel;
            if (currentPage == null)
            {
                currentPage = _navigationService.CurrentPageViewModel;
                isModal = false;
            }

            if (currentPage.GetType() == typeof(NoDataViewModel) && !isModal)
            {
                await base.NavigationService.NavigateToAsync<ConditionsListViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if
                (currentPage.GetType() == typeof(NoDataViewModel) & isModal)
            {
                await _navigationService.RemoveModalAsync();
                await NavigationService.NavigateToModalAsync<ConditionsListViewModel>();
            }
            else if (currentPage.GetType() == typeof(TodayFeedViewModel))
            {
                await currentPage.Reload(_todayNavArgs);
            }
            else
                await currentPage.Reload();
        }
        /// <summary>
        /// Only removes this modal, leaving the screen beneath as it was.
        /// </summary>
        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveModalAsync();
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // An id in the parameter means edit mode. A plain string sets NavigationAction, not an
            // id, and a null parameter leaves add mode.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                ConditionId = TodayNavArgs.Id;
            }

            else if (navigationData is CustomDataType1)
            {
                CustomDataType1 customData = (CustomDataType1)navigationData;
                ConditionId = customData.Id;
            }

            else if (navigationData is string)
                NavigationAction = (string)navigationData;

            // For example, id "15" opens the base address plus "?ConditionId=15" with the edit
            // title and delete shown. A null or blank id opens the bare form with the add title
            // and delete hidden.
            if (!string.IsNullOrWhiteSpace(ConditionId))
            {
                AddConditionSource = _addConditionUrl + "?ConditionId=" + ConditionId;
                ViewTitle = AppResources.AddConditionViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddConditionSource = _addConditionUrl;
                ViewTitle = AppResources.AddConditionViewTitle;
                DeleteVisible = false;
            }
            // Runs after the mode-dependent properties are set.
            await base.InitializeAsync(navigationData);
        }
    }
}
