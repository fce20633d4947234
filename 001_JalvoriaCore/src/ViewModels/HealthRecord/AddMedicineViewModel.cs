/*
 * Drives the medicine screen, which shows a web form in a WebView for adding or editing one
 * medicine and saves it by running the page's submit script. InitializeAsync reads either an id,
 * which selects edit mode, or a plain string naming a follow-up action. After a successful save or
 * delete, the screen either just closes or, through NavigateToListing, closes itself and returns
 * to the page beneath. NavigateToListing checks the modal stack before the main stack. It passes
 * the text "true" on so the destination can refresh reminders, and it subscribes a reminder
 * rebuild to the app's medicine-updated message. The hosting view must assign EvaluateJavascript
 * before a save.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Medicine;
using Xamarin.Forms;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using System.Windows.Input;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.ViewModels.Utility;

using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddMedicineViewModel : ViewModelBase
    {
        private IMedicineService _medicineService;
        private bool _deleteVisible;
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Static, so it is shared by all instances and replaced by each constructor call.
        /// </summary>
        private static INavigationService _navigationService;
        public string _isSaved = string.Empty;
        /// <summary>
        /// Base form address; edit mode appends MedicineId as a query parameter.
        /// </summary>
        public string _addMedicineUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddMedicine.aspx";
        public string _addMedicineSource = string.Empty;
        public string _medicineId = string.Empty;
        private string _viewTitle = string.Empty;
        /// <summary>
        /// Present only when the screen was opened from the daily feed, so that feed can be
        /// reloaded with the same arguments.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;
        /// <summary>
        /// Filled from a plain string navigation argument. The value AddTracker makes a successful
        /// save close only this modal instead of returning to a list.
        /// </summary>
        public string _navigationAction = string.Empty;



        public AddMedicineViewModel(IMedicineService medicineService)
        {
            _medicineService = medicineService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }
        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }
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
        public string MedicineId
        {
            get { return _medicineId; }
            set { _medicineId = value; RaisePropertyChanged(() => MedicineId); }
        }
        public string AddMedicineSource
        {
            get { return _addMedicineSource; }
            set { _addMedicineSource = value; RaisePropertyChanged(() => AddMedicineSource); }
        }
        /// <summary>
        /// Raises no change notification, because it is read only in code and never bound.
        /// </summary>
        public string NavigationAction
        {
            get { return _navigationAction; }
            set { _navigationAction = value; }
        }



        #region ICommands

        public ICommand DeleteCommand => new Command(async () => await DeleteRecordCommand());
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AddMedicineViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        async Task DeleteRecordCommand()
        {
            try
            {
                // With no id there is nothing to delete, so the command does nothing.
                if (MedicineId != string.Empty)
                {
                    // The guard keeps a double tap from opening two confirmation dialogs or
                    // deleting twice.
                    if (IsClicked) return;
                    IsClicked = true;
                    IsBusy = true;

                    var conf = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    if (conf)
                    {
                        await _medicineService.DeleteMedicine(MedicineId);
                        await ShowSuccess();
                        // "true" makes NavigateToListing subscribe the reminder rebuild and pass
                        // the request on to the destination, since a deleted medicine may still
                        // have reminders.
                        await NavigateToListing("true");
                    }

                    IsClicked = false;
                    IsBusy = false;
                }


            }
            catch (Exception exp)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("AddMedicineViewModel - NavigateMedicineEditView", exp.ToString(), EventLogSeverity.Error);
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


                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                // Only a reply containing "success" moves on. Any other reply leaves the form open
                // with the flags reset.
                if (result.Contains("success"))
                {
                    await ShowSuccess();
                    // A medicine added as part of the tracker flow skips the list and only closes
                    // this screen.
                    if (NavigationAction == "AddTracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else { await NavigateToListing("true"); }

                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception exp)
            {
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("AddMedicineViewModel - SaveRecordCommand", exp.ToString(), EventLogSeverity.Error);
            }

        }


        public ICommand CancelCommand => new Command(async () => await Cancel());
        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();

        }
        /// <summary>
        /// Repeats the save flow of SaveRecordCommand, including the AddTracker branch.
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
                    if (NavigationAction == "AddTracker")
                    {
                        await NavigateToAddTracker();
                    }
                    else { await NavigateToListing("true"); }
                }
            }
            catch (Exception exp)
            {
                await EventLogHelper.LogEvent("AddMedicineViewModel - EvalJS", exp.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
            IsBusy = false;
        });

        #endregion

        #region Methods
        /// <summary>
        /// updateReminders is text. Only "true" adds the reminder subscription, and the same string
        /// is handed unchanged to the medicines list or to Reload.
        /// </summary>
        private async Task NavigateToListing(string updateReminders)
        {
            // Closing this form first lets the following lookups see whatever lay beneath it.
            await _navigationService.RemoveModalAsync();

            // Starts by assuming the form sat on top of another modal; the null check below
            // corrects this when no modal remains.
            var modalNav = true;

            ViewModelBase vmLowestBase = _navigationService.CurrentModalPageViewModel;


            if (updateReminders == "true")
            {
                // Registers a handler for App's OnMedicineUpdated message that rebuilds every
                // local reminder whenever that message is sent.
                MessagingCenter.Unsubscribe<App>(Xamarin.Forms.Application.Current, "OnMedicineUpdated");
                MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "OnMedicineUpdated", async (sender) =>
                {
                    await LocalReminder.UpdateAll();
                });
            }

            // No modal is left, so the page beneath is an ordinary page in the navigation stack.
            if (vmLowestBase == null)
            {
                vmLowestBase = _navigationService.CurrentPageViewModel;
                modalNav = false;
            }
            // Empty-state page in the main stack: the medicines list is pushed, and the empty page
            // is removed from history.
            if (vmLowestBase.GetType() == typeof(NoDataViewModel) && !modalNav)
            {
                await NavigationService.NavigateToAsync<MedicinesListViewModel>(updateReminders);
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (vmLowestBase.GetType() == typeof(NoDataViewModel) & modalNav)
            {
                await _navigationService.RemoveModalAsync();
                await NavigationService.NavigateToModalAsync<MedicinesListViewModel>(updateReminders);
            }
            else if (vmLowestBase.GetType() == typeof(Dashboard.TodayFeedViewModel))
            {
                // The daily feed reloads with the arguments it originally supplied.
                await vmLowestBase.Reload(TodayNavArgs);
            }
            else
            {
                // Any other page, such as an open medicines list, reloads and receives the
                // reminder flag text.
                await vmLowestBase.Reload(updateReminders);
            }
        }


        /// <summary>
        /// Returns to whatever opened this screen, with no list opened and no page reloaded.
        /// </summary>
        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveModalAsync();

        }

        public override async Task InitializeAsync(object navigationData)
        {
            // TodayNavigationArgs and CustomDataType1 both carry the medicine id.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                MedicineId = TodayNavArgs.Id;
            }
            else if (navigationData is CustomDataType1)
            {
                var _customData = (CustomDataType1)(navigationData);
                MedicineId = _customData.Id;
            }
            else if (navigationData is string)
            {
                NavigationAction =  (string)(navigationData);
			}

            if (!string.IsNullOrWhiteSpace(MedicineId))
            {
                // For example, id 7 gives the base address followed by ?MedicineId=7, with the
                // edit title and delete shown.
                AddMedicineSource = _addMedicineUrl + "?MedicineId=" + MedicineId;
                ViewTitle = AppResources.AddMedicineViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddMedicineSource = _addMedicineUrl;
                ViewTitle = AppResources.AddMedicineViewTitle;
                DeleteVisible = false;
            }
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
