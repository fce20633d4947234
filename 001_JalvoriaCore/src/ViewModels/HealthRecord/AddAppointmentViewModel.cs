/*
 * Drives the add/edit appointment screen, a web form inside a web view. It follows the same flow
 * as the other record screens: InitializeAsync chooses edit or add mode from the navigation
 * parameter, Save submits the form by script, and Delete confirms and then calls the appointment
 * service. Unlike the others, a plain string parameter is read as an appointment id, and there is
 * no tracker shortcut. After a save or delete, NavigateToListing always receives "true". That
 * makes it register a reminder refresh and pass the flag on to the appointment list or to the page
 * it reloads.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Appointment;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Utility;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AddAppointmentViewModel : ViewModelBase
    {
        IAppointmentService _appointmentService;
        bool _deleteVisible;
        /// <summary>
        /// Static and shared by all instances; each constructor call overwrites it with the
        /// resolved service.
        /// </summary>
        private static INavigationService _navigationService;
        /// <summary>
        /// Kept only when the screen is opened from the today feed, so that feed can later be
        /// reloaded with the same arguments.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;


        public AddAppointmentViewModel(IAppointmentService appointmentService)
        {
            _appointmentService = appointmentService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }

        public TodayNavigationArgs TodayNavArgs { get { return _todayNavArgs; } set { _todayNavArgs = value; } }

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
        /// Receives the raw reply of the form's submit script on every save attempt.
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
        /// Base address of the form page; edit mode adds an AppointmentId query parameter.
        /// </summary>
        public string _addAppointmentUrl = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/AddAppointment.aspx";

        public string _addAppointmentSource = string.Empty;
        public string _appointmentId = string.Empty;
        public string AppointmentId
        {
            get { return _appointmentId; }
            set
            {
                _appointmentId = value;
                RaisePropertyChanged(() => AppointmentId);
            }
        }

        public string AddAppointmentSource
        {
            get { return _addAppointmentSource; }
            set
            {
                _addAppointmentSource = value;
                RaisePropertyChanged(() => AddAppointmentSource);
            }
        }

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
        /// Called when the web page has loaded; it ends the loading state and flags the view as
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
                await EventLogHelper.LogEvent("ContributorViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Left empty; nothing happens before the web view starts loading a page.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }
        #endregion

        /// <summary>
        /// Works only when an appointment id is set; in add mode the command returns without a
        /// dialog. IsClicked blocks repeated taps until the dialog and delete finish.
        /// </summary>
        private async Task DeleteRecordCommand()
        {
            try
            {
                if (AppointmentId != string.Empty)
                {
                    if (IsClicked)
                        return;

                    IsClicked = true;
                    IsBusy = true;

                    bool confirmed = await Application.Current.MainPage.DisplayAlert(AppResources.StringConfirmation, AppResources.StringConfirmDeleteMsg, AppResources.StringYes, AppResources.StringNo);

                    if (confirmed)
                    {
                        await _appointmentService.DeleteAppointment(AppointmentId);
                        await ShowSuccess();
                        // "true" asks the listing step to refresh local reminders, since a removed
                        // appointment may still have reminders pending.
                        await NavigateToListing("true");
                    }
                    IsClicked = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AppointmentsListViewModel - NavigateAppointmentEditView", ex.ToString(), EventLogSeverity.Error);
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
        /// Runs the form's submit script and counts the save as done only when the reply contains
        /// "success". Any other reply keeps the form open with the flags reset, so the user can try
        /// again.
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
                    await NavigateToListing("true");
                }

                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AppointmentsListViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Supplied by the view to run a script in the web view and return its result.
        /// SaveRecordCommand calls it unchecked, so it must be set before saving.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }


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
        /// updateReminders is passed as the text "true" rather than a bool, and is forwarded
        /// unchanged to the list page and to Reload. The modal is closed first, so
        /// CurrentPageViewModel is the page beneath it. Modal stacks are not inspected here.
        /// </summary>
        private async Task NavigateToListing(string updateReminders)
        {
            await _navigationService.RemoveModalAsync();

            ViewModelBase currentPage = _navigationService.CurrentPageViewModel;

            if (updateReminders == "true")
            {
                // Registers a handler on the application object so that when App sends
                // "OnAppointmentUpdated", every local reminder is rebuilt through
                // LocalReminder.UpdateAll.
                MessagingCenter.Unsubscribe<App>(Application.Current, "OnAppointmentUpdated");
                MessagingCenter.Subscribe<App>(Application.Current, "OnAppointmentUpdated", async (sender) =>
                {
                    await LocalReminder.UpdateAll();
                });
            }
            // A NoData page is swapped for the appointment list and then dropped from the back
            // stack, so Back does not return to an empty screen.
            if (currentPage.GetType() == typeof(NoDataViewModel))
            {
                await base.NavigationService.NavigateToAsync<AppointmentsListViewModel>(updateReminders);
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else if (currentPage.GetType() == typeof(TodayFeedViewModel))
            {
                // The feed gets its own arguments back rather than the reminder flag.
                await currentPage.Reload(_todayNavArgs);
            }
            else
                await currentPage.Reload(updateReminders);
        }

        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                AppointmentId = TodayNavArgs.Id;
            }

            else if (navigationData is CustomDataType1)
            {
                CustomDataType1 customData = (CustomDataType1)navigationData;
                AppointmentId = customData.Id;
            }

            else if (navigationData is string)
                AppointmentId = (string)navigationData;

            // For example, id "7" loads the base address plus "?AppointmentId=7", with the edit
            // title and the delete button shown. A blank or null id loads the bare address in add
            // mode.
            if (!string.IsNullOrWhiteSpace(AppointmentId))
            {
                AddAppointmentSource = _addAppointmentUrl + "?AppointmentId=" + AppointmentId;
                ViewTitle = AppResources.AddAppointmentViewEditTitle;
                DeleteVisible = true;
            }
            else
            {
                AddAppointmentSource = _addAppointmentUrl;
                ViewTitle = AppResources.AddAppointmentViewTitle;
                DeleteVisible = false;
            }
            await base.InitializeAsync(navigationData);
        }
    }
}
