/*
 * Drives the family history add/edit screen, which shows a server web form in a web view instead
 * of native fields. InitializeAsync runs first: it picks an id from the navigation data and from
 * that sets the form address, the title and whether Delete is shown. Save runs script inside the
 * page through the EvaluateJavascript delegate the view supplies, and reads the returned text.
 * Delete asks for confirmation and then calls the service. Both paths end in NavigateToListing,
 * which closes the modal and refreshes or replaces the page underneath.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.FamilyHistory;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    /// <summary>
    /// View model for one family history entry. Edit mode is on when FamilyHistoryId is non-blank
    /// and add mode when it is not.
    /// </summary>
    public class AddFamilyHistoryViewModel : ViewModelBase
    {
        IFamilyHistoryService _familyHistoryService;
        private bool _deleteVisible;

        /// <summary>
        /// Static, so every instance of this class shares whichever navigation service the most
        /// recent constructor resolved.
        /// </summary>
        static INavigationService _navigationService;

        /// <summary>
        /// Assigned by the view to run a script in the web view and return the script's result as
        /// text. It must be set before SaveCommand or EvalJS runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Holds the raw text returned by the last form submission, whether or not it reported
        /// success.
        /// </summary>
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address. InitializeAsync adds a FamilyHistoryId query for edits.
        /// </summary>
        public string _addFamilyHistoryUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddFamilyHistory.aspx";
        public string _addFamilyHistorySource = string.Empty;
        public string _familyHistoryId = string.Empty;
        string _viewTitle = string.Empty;

        public AddFamilyHistoryViewModel(IFamilyHistoryService familyHistoryService)
        {
            _familyHistoryService = familyHistoryService;

            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        /// <summary>
        /// Set only when the screen was opened from the Today feed. NavigateToListing hands it back
        /// so the feed reloads with the same arguments. Its setter raises no change notification.
        /// </summary>
        TodayNavigationArgs _todayNavArgs;
        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set
            {
                _todayNavArgs = value;
            }
        }

        /// <summary>
        /// True only in edit mode, because there is no saved record to delete while adding.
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


        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string FamilyHistoryId
        {
            get { return _familyHistoryId; }
            set
            {
                _familyHistoryId = value;
                RaisePropertyChanged(() => FamilyHistoryId);
            }
        }

        public string AddFamilyHistorySource
        {
            get { return _addFamilyHistorySource; }
            set
            {
                _addFamilyHistorySource = value;
                RaisePropertyChanged(() => AddFamilyHistorySource);
            }
        }

        /// <summary>
        /// Expression-bodied, so each read of this property builds a new Command wrapping the same
        /// method.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => { await DeleteRecordCommand(); });

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => { await Navigating(param); });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => { await Navigated(param); });

        /// <summary>
        /// Runs when the web view finishes loading. It clears the busy state and marks the screen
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
                await EventLogHelper.LogEvent("AddFamilyHistoryViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// Does nothing in add mode, because the id stays empty there. IsClicked blocks a second
        /// tap while the dialog or the service call is still pending.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (FamilyHistoryId != string.Empty)
                {
                    if (IsClicked)
                    {
                        return;
                    }

                    IsClicked = true;

                    IsBusy = true;

                    var confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // If the user declines, nothing is deleted: the flags are reset below and the
                    // form stays open.
                    if (confirmed)
                    {
                        // The record is deleted before navigating, so the page reloaded in
                        // NavigateToListing no longer lists it.
                        await _familyHistoryService.DeleteFamilyHistory(FamilyHistoryId);
                        await ShowSuccess();
                        await NavigateToListing();
                    }

                    IsClicked = false;

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("familyHistoryListViewModel - NavigateFamilyHistoryEditView", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand => new Command(async () => { await SaveRecordCommand(); });

        /// <summary>
        /// The page submits its own form. The view model only looks at the text the script returns.
        /// </summary>
        private async Task SaveRecordCommand()
        {
            try
            {
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;

                IsBusy = true;

                string saveResponse = await EvaluateJavascript("submitWebViewForm();");

                IsSaved = saveResponse;

                // A substring test. A response such as "save success" closes the form, while any
                // other text leaves it open with the response kept in IsSaved.
                if (saveResponse.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing();
                }

                IsBusy = false;

                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("familyHistoryListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }


        public ICommand CancelCommand => new Command(async () => { await Cancel(); });

        private async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }


        /// <summary>
        /// Runs the same submit flow as SaveCommand.
        /// </summary>
        public ICommand EvalJS =>
            new Command(async () =>
            {
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;

                IsBusy = true;

                try
                {
                    string saveResponse = await EvaluateJavascript("submitWebViewForm();");
                    IsSaved = saveResponse;
                    if (saveResponse.Contains("success"))
                    {
                        await ShowSuccess();
                        await NavigateToListing();
                    }
                }
                catch (Exception ex)
                {
                    await EventLogHelper.LogEvent("AddFamilyHistoryViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                }
                IsClicked = false;

                IsBusy = false;
            });

        /// <summary>
        /// Returns to whatever opened this modal and makes that page show the change.
        /// </summary>
        private async Task NavigateToListing()
        {
            // The modal has to be removed first, so that CurrentPageViewModel is the page
            // underneath and not this form.
            await _navigationService.RemoveModalAsync();
            
            var currentPageViewModel = _navigationService.CurrentPageViewModel;

            // The empty-state page is underneath, which happens when there were no entries before.
            // The list page is pushed in its place.
            if (currentPageViewModel.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<FamilyHistoryListViewModel>();
                // Takes the empty-state page off the back stack, so Back from the new list does
                // not return to it.
                await NavigationService.RemoveLastFromBackStackAsync();
            }

            else if(currentPageViewModel.GetType() == typeof(TodayFeedViewModel) )
            {
                // The Today feed is reloaded with the arguments it originally passed in.
                await currentPageViewModel.Reload(TodayNavArgs);
            }
            else
            {
                await currentPageViewModel.Reload();
            }
        }

        /// <summary>
        /// Accepts TodayNavigationArgs or CustomDataType1 and reads the record id from either one.
        /// Any other value, including null, leaves the id empty and so opens the screen in add
        /// mode.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                FamilyHistoryId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var dataItem = (CustomDataType1)navigationData;
                FamilyHistoryId = dataItem.Id;
            }

            // For example, id "42" gives the base address plus "?FamilyHistoryId=42", the edit
            // title and a visible Delete. A blank or whitespace id gives the bare address and the
            // add title.
            if (!string.IsNullOrWhiteSpace(FamilyHistoryId))
            {
                AddFamilyHistorySource = _addFamilyHistoryUrl + "?FamilyHistoryId=" + FamilyHistoryId;
                ViewTitle = AppResources.AddFamilyHistoryViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddFamilyHistorySource = _addFamilyHistoryUrl;
                ViewTitle = AppResources.AddFamilyHistoryViewTitle;
                DeleteVisible = false;
            }

            await base.InitializeAsync(navigationData);
        }
    }
}
