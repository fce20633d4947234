/*
 * Shows the user's appointments as a paged list from the appointment service. LoadListDataAsync
 * asks for the page after PaginationInfo.PageNumber and adopts the service's pagination. It then
 * either moves to a no-data page or formats the results into the bound list. Navigation data given
 * to InitializeAsync or Reload passes through as a string flag. When the flag is "true" and
 * records exist, an "OnAppointmentUpdated" message is sent after the list is filled. Refresh and
 * load-more always pass an empty flag, so they never send it.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.Appointment;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DateTimeUtility = Jalvoria.Core.Helpers.Utility.DateTimeUtility;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class AppointmentsListViewModel : ViewModelBase
    {
        IAppointmentService _appointmentService;
        Pagination _paginationInfo;
        private ObservableRangeCollection<CustomDataType1> _appointments;
        private bool _isMock;
        ICommand _refreshCommand;
        ICommand _loadMoreCommand;

        public AppointmentsListViewModel(IAppointmentService appointmentService)
        {
            _appointmentService = appointmentService;
            _paginationInfo = new Pagination();
            _appointments = new ObservableRangeCollection<CustomDataType1>();
        }

        public ObservableRangeCollection<CustomDataType1> Appointments { get { return _appointments; } }
        public Pagination PaginationInfo
        {
            get => _paginationInfo;
            set => _paginationInfo = value;
        }

        public bool IsMock
        {
            get { return _isMock; }
            set { _isMock = value; RaisePropertyChanged(() => IsMock); }
        }

        public ICommand RefreshCommand =>
            _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(), () => { return CanExecuteRefreshCommand(); });

        public ICommand LoadMoreCommand =>
             _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(), () => { return CanExecuteLoadMoreCommand(); });

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateAppointmentEditView(item));
            }
        }

        public ICommand NavigateAppointmentAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateAppointmentAddView());
            }
        }

        /// <summary>
        /// Non-string navigation data leaves the flag empty, so no message is sent.
        /// </summary>
        public async override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            string updateReminders = string.Empty;
            if (navigationData is string)
            {
                updateReminders = (string)navigationData;
            }

            await LoadListDataAsync(updateReminders);

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Resetting PageNumber to 0 makes the fetch ask for page 1 and replace the list. The fetch
        /// waits Settings.AfterNewRecordDelay milliseconds first when that value is positive. The
        /// navigation data is read as the flag, as in InitializeAsync.
        /// </summary>
        public async override Task Reload(object navigationData)
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;
            string updateReminders = string.Empty;
            if (navigationData is string)
            {
                updateReminders = (string)navigationData;
            }

            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync(updateReminders);

            IsBusy = false;

            await base.Reload();
        }

        private async Task LoadListDataAsync(string updateReminders)
        {
            try
            {
                // Requests page PageNumber + 1 with the global page size. The first two arguments
                // are an empty string and null.
                var appointments = await _appointmentService.GetCustomAppointmentsList(string.Empty, null, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // The service's pagination becomes the basis for the next request and for
                // CanExecuteLoadMoreCommand.
                _paginationInfo = _appointmentService.PaginationInfo;

                // With no appointments, the no-data page is pushed with AddAppointmentViewModel as
                // its button's target, and the last back-stack entry is removed. Unlike the
                // allergy and condition lists, there is no modal branch.
                if (PaginationInfo.RecordCount == 0)
                {
                    var data = new NoRecordDataItem
                    {
                        ButtonCaption = Resx.AppResources.ButtonAddAppointment,
                        PageTitle = Resx.AppResources.AppointmentsListViewPageTitle,
                        Heading = Resx.AppResources.StringNothingYetHere,
                        Icon = "\uEA21",
                        PageType = typeof(AddAppointmentViewModel),
                        Description1 = Resx.AppResources.NoDataViewStringAppointmentDescription1,
                        Description2 = string.Empty
                    };

                    await NavigationService.NavigateToAsync<Utility.NoDataViewModel>(data);
                    await NavigationService.RemoveLastFromBackStackAsync();
                }
                else
                {
                    FormatResults(appointments);
                    // Page 1 replaces the list, so a refresh does not duplicate rows. Later pages
                    // are appended.
                    if (PaginationInfo.PageNumber == 1)
                    {
                        _appointments.ReplaceRange(appointments);
                    }
                    else
                    {
                        _appointments.AddRange(appointments, NotifyCollectionChangedAction.Add);
                    }

                    // MessagingCenter.Send runs the handlers with the App instance as sender. The
                    // App's own subscription to the message is then removed, so the App will not
                    // receive later sends until it subscribes again.
                    if (updateReminders == "true")
                    {
                        MessagingCenter.Send(((App)Application.Current), "OnAppointmentUpdated");
                        MessagingCenter.Unsubscribe<App>(((App)Application.Current), "OnAppointmentUpdated");
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed. The list stays unchanged, and the callers still
                // clear IsBusy.
                await EventLogHelper.LogEvent("AppointmentsListViewModel >> LoadListDataAsync", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Fills three fields from the single StatusDate. StatusName gets the display date,
        /// StatusValue the short time and StatusDescription the weekday. The circle is hidden on
        /// every item.
        /// </summary>
        private void FormatResults(System.Collections.Generic.IEnumerable<CustomDataType1> appointments)
        {
            foreach (var item in appointments)
            {
                item.IsShowCircle = false;
                item.StatusName = DateTimeUtility.GetDisplayDate(item.StatusDate);
                item.StatusValue = DateTimeUtility.GetFormattedShortTime(item.StatusDate);
                item.StatusDescription = DateTimeUtility.GetFormattedWeekday(item.StatusDate);
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync(string.Empty);

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Another page may be loaded only while not busy and the last fetched page is below
            // PageCount.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync(string.Empty);

            IsBusy = false;
        }

        /// <summary>
        /// A non-null item opens the appointment add/edit page modally with that item. A null item
        /// does nothing.
        /// </summary>
        public async Task NavigateAppointmentEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    await NavigationService.NavigateToModalAsync<AddAppointmentViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("AppointmentsListViewModel - NavigateAppointmentEditView", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same page with no item, to add an appointment.
        /// </summary>
        async Task NavigateAppointmentAddView()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToModalAsync<AddAppointmentViewModel>();
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("AppointmentsListViewModel - NavigateAppointmentAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
