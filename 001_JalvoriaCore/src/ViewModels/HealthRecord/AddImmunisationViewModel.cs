/*
 * Drives the immunisation add/edit screen, which shows a server web form in a web view.
 * InitializeAsync takes the record id from Today-feed arguments, a CustomDataType1 or a plain
 * string, and then sets the form address, the title and the Delete visibility. Save submits the
 * form through script, and Delete confirms and then calls the immunisation service. Both paths
 * pass "true" to NavigateToListing. That method closes the modal, arranges for local reminders to
 * be refreshed, and reloads or replaces the page underneath, passing the same flag on.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Immunisation;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Helpers.Navigation;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    /// <summary>
    /// View model for one immunisation entry. Edit mode is on whenever ImmunisationId is non-blank.
    /// </summary>
    public class AddImmunisationViewModel : ViewModelBase
    {
        IImmunisationService _immunisationService;
        private bool _deleteVisible;

        /// <summary>
        /// Static, so all instances use the navigation service resolved by the latest constructor.
        /// </summary>
        static INavigationService _navigationService;

        /// <summary>
        /// Assigned by the view to run script in the web view and return its result as text. Saving
        /// needs it set.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// The raw text of the last form submission, kept even when it does not report success.
        /// </summary>
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address. Edits add an ImmunisationId query.
        /// </summary>
        public string _addImmunisationUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddImmunisation.aspx";
        public string _addImmunisationSource = string.Empty;
        public string _immunisationId = string.Empty;
        string _viewTitle = string.Empty;

        public AddImmunisationViewModel(IImmunisationService immunisationService)
        {
            _immunisationService = immunisationService;

            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        /// <summary>
        /// Kept only when the screen was opened from the Today feed, so that NavigateToListing can
        /// reload the feed with the same arguments.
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
        /// True only when an existing immunisation is being edited.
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

        public string ImmunisationId
        {
            get { return _immunisationId; }
            set
            {
                _immunisationId = value;
                RaisePropertyChanged(() => ImmunisationId);
            }
        }

        public string AddImmunisationSource
        {
            get { return _addImmunisationSource; }
            set
            {
                _addImmunisationSource = value;
                RaisePropertyChanged(() => AddImmunisationSource);
            }
        }

        /// <summary>
        /// Each read of this property returns a fresh Command around DeleteRecordCommand.
        /// </summary>
        public ICommand DeleteCommand => new Command(async () => { await DeleteRecordCommand(); });

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => { await Navigating(param); });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => { await Navigated(param); });

        /// <summary>
        /// Called when the web view has loaded the form. It clears the busy state.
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
                await EventLogHelper.LogEvent("ContributorViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        /// <summary>
        /// Skipped in add mode, where the id stays empty. IsClicked blocks a second tap while the
        /// dialog or the delete call is pending.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (ImmunisationId != string.Empty)
                {
                    if (IsClicked)
                    {
                        return;
                    }

                    IsClicked = true;

                    IsBusy = true;

                    var confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    // Declining deletes nothing and leaves the form open once the flags are reset.
                    if (confirmed)
                    {
                        // Deletes first, so that both the reloaded list and the reminder refresh
                        // no longer see this immunisation.
                        await _immunisationService.DeleteImmunisation(ImmunisationId);
                        await ShowSuccess();
                        await NavigateToListing("true");
                    }

                    IsClicked = false;

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddImmunisationViewModel - NavigateImmunisationEditView", ex.ToString(), EventLogSeverity.Error);
                IsClicked = false;
                IsBusy = false;
            }
        }

        public ICommand SaveCommand => new Command(async () => { await SaveRecordCommand(); });

        /// <summary>
        /// The page submits its own form. Only the returned text is checked here.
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

                // Substring test. A response containing "success" closes the form and requests a
                // reminder update. Any other text keeps the form open, with the text in IsSaved.
                if (saveResponse.Contains("success"))
                {
                    await ShowSuccess();
                    await NavigateToListing("true");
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


        public ICommand CancelCommand => new Command(async () => { await Cancel(); });

        private async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }


        /// <summary>
        /// The same submit flow as SaveCommand.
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
                        await NavigateToListing("true");
                    }
                }
                catch (Exception ex)
                {
                    await EventLogHelper.LogEvent("AddImmunisationViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
                }
                IsClicked = false;

                IsBusy = false;
            });


        /// <summary>
        /// updateReminders is a string flag: only the exact text "true" turns on the reminder
        /// subscription. It is also passed as-is to the list page or to Reload.
        /// </summary>
        private async Task NavigateToListing(string updateReminders)
        {
            // The modal must go first so that CurrentPageViewModel is the page underneath this
            // form.
            await _navigationService.RemoveModalAsync();
            var currentPageViewModel = _navigationService.CurrentPageViewModel;

            if (updateReminders == "true")
            {
                // Registers the App instance for the "OnImmunisationUpdated" message. Each time
                // that message is sent, every local reminder is rebuilt.
                MessagingCenter.Unsubscribe<App>((App)Application.Current, "OnImmunisationUpdated");
                MessagingCenter.Subscribe<App>((App)Application.Current, "OnImmunisationUpdated", async (App sender) =>
                {
                    await LocalReminder.UpdateAll();
                });
            }

            // The empty-state page is replaced by the immunisations list, which gets the flag as
            // navigation data. Removing the empty-state page from the back stack keeps Back from
            // returning to it.
            if (currentPageViewModel.GetType() == typeof(NoDataViewModel))
            {
                await NavigationService.NavigateToAsync<ImmunisationsListViewModel>(updateReminders);
                await NavigationService.RemoveLastFromBackStackAsync();
            }

            else if (currentPageViewModel.GetType() == typeof(TodayFeedViewModel))
            {
                // The Today feed reloads with its own arguments and does not receive the
                // updateReminders flag.
                await currentPageViewModel.Reload(TodayNavArgs);
            }

            else
            {
                await currentPageViewModel.Reload(updateReminders);
            }
        }

        /// <summary>
        /// Accepts three kinds of input: TodayNavigationArgs, CustomDataType1 (both read through
        /// their Id), or a raw id string. Null or any other type leaves the id empty, which means
        /// add mode.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                ImmunisationId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var dataItem = (CustomDataType1)navigationData;
                ImmunisationId = dataItem.Id;
            }
            else if (navigationData is string)
            {
                ImmunisationId = (string)navigationData;
            }

            // For example, id "15" gives the base address plus "?ImmunisationId=15", the edit
            // title and a visible Delete. A blank or whitespace id gives the bare address and the
            // add title.
            if (!string.IsNullOrWhiteSpace(ImmunisationId))
            {
                AddImmunisationSource = _addImmunisationUrl + "?ImmunisationId=" + ImmunisationId;
                ViewTitle = AppResources.AddImmunisationViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddImmunisationSource = _addImmunisationUrl;
                ViewTitle = AppResources.AddImmunisationViewTitle;
                DeleteVisible = false;
            }

            await base.InitializeAsync(navigationData);
        }
    }
}
