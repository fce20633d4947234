/*
 * Backs a modal page where the user edits the reminder for one tracker. InitializeAsync takes the
 * tracker id from the navigation data and loads the tracker to set the page title.
 * GetReminderSetting then copies a stored UserAppReminderSetting into the bindable properties.
 * SaveReminderSetting builds a setting back from those properties, updating it when an id is
 * already known and creating it otherwise. Both methods use the base class's IsClicked and IsBusy
 * flags, so a second tap while one is running is ignored. UserAppReminderSettingGId links the two:
 * loading sets it, and the first save stores the new id so later saves update rather than insert.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Notification;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Notification;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerReminderViewModel : ViewModelBase
    {
        private bool _isSavingReminder;
        private ITrackerService _trackerService;
        private TrackerInfo _trackerInfo;
        private ILocalReminderService _localReminderService;
        private bool _reminderOn;
        private bool _todayOnlyReminder = false;
        private int _showPickerSelectedIndex = 0;

        /// <summary>
        /// Returns a new list copied from ReminderShowList on every read, and no change
        /// notification is ever raised for it, so the picker's items are fixed once bound.
        /// </summary>
        public List<KeyValuePair<string, string>> ReminderShowItemList
        {
            get
            {
                return ReminderShowList.ToList();
            }
        }
       
        private string _newTabTitle = AppResources.StringNew;
        private string _trackerId = string.Empty;
        private string _pageTitle = string.Empty;

        /// <summary>
        /// Keys are the text form of ReminderSchedule values. SaveReminderSetting parses the
        /// selected key into the enum, and GetReminderSetting finds the entry by the enum's int
        /// written as text, so key "2" and schedule 2 are the same choice.
        /// </summary>
        private Dictionary<string, string> ReminderShowList = new Dictionary<string, string>() { { "1", AppResources.StringEveryDay }, { "2", AppResources.StringSpecificWeekDays }, { "3", AppResources.StrinDaysInternal } };
        /// <summary>
        /// Starts on key "1", so a save made without touching the picker stores schedule 1.
        /// </summary>
        private KeyValuePair<string, string> _selectedReminderShow = new KeyValuePair<string, string>("1", AppResources.StringDaily);
        /// <summary>
        /// With no stored setting the reminder runs from now until one year from now;
        /// GetReminderSetting replaces both only when the stored start year is not 1900.
        /// </summary>
        private DateTime _reminderStartDateFrom = DateTime.Now;
        private DateTime _reminderRepeatUntil = DateTime.Now.AddYears(1);
        private bool _remindAtSpecificTime = true;
        private string _reminderTimes = string.Empty;
        private string _reminderWeekDay = string.Empty;
        private string _userAppReminderSettingGId = string.Empty;
        private int _interval = 1;
        private bool _reminderSettingsLoaded = false;

        public TrackerReminderViewModel(ITrackerService trackerService, ILocalReminderService reminderService)
        {
            _localReminderService = reminderService;
            _trackerService = trackerService;
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }
       
        /// <summary>
        /// Values below 1 are clamped, so setting 0 or -3 stores 1, and the notification then
        /// reports 1 to the view.
        /// </summary>
        public int Interval
        {
            get => _interval;
            set
            {
                _interval = value;
                if(_interval < 1)
                {
                    _interval = 1;
                }
               
                RaisePropertyChanged(() => Interval);
            }
        }
      
        public string ReminderTimes
        {
            get => _reminderTimes;
            set
            {
                _reminderTimes = value;
                RaisePropertyChanged(() => ReminderTimes);
            }
        }
       
        /// <summary>
        /// No change notification is raised here: this holds the stored setting's id, which decides
        /// between update and insert, and is not shown on screen.
        /// </summary>
        public string UserAppReminderSettingGId
        {
            get => _userAppReminderSettingGId;
            set
            {
                _userAppReminderSettingGId = value;
            }
        }
       
        public bool ReminderSettingsLoaded
        {
            get => _reminderSettingsLoaded;
            set
            {
               _reminderSettingsLoaded = value;
            }
        }
       
        public int ShowPickerSelectedIndex
        {
            get => _showPickerSelectedIndex;
            set
            {
                _showPickerSelectedIndex = value;
                RaisePropertyChanged(() => ShowPickerSelectedIndex);
            }
        }
       
        public KeyValuePair<string, string> SelectedReminderShow
        {
            get => _selectedReminderShow;
            set
            {
                _selectedReminderShow = value;
                RaisePropertyChanged(() => SelectedReminderShow);
            }
        }
       
        public bool RemindAtSpecificTime
        {
            get => _remindAtSpecificTime;
            set
            {
                _remindAtSpecificTime = value;
                RaisePropertyChanged(() => RemindAtSpecificTime);
            }
        }
      
        public bool TodayOnlyReminder
        {
            get => _todayOnlyReminder;
            set
            {
                _todayOnlyReminder = value;
                RaisePropertyChanged(() => TodayOnlyReminder);
            }
        }
       
        public bool ReminderOn
        {
            get => _reminderOn;
            set
            {
                _reminderOn = value;
                RaisePropertyChanged(() => ReminderOn);
            }
        }
       
        public string ReminderWeekDay
        {
            get => _reminderWeekDay;
            set
            {
                _reminderWeekDay = value;
                RaisePropertyChanged(() => ReminderWeekDay);
            }
        }
       
        public bool IsSavingReminder
        {
            get
            {
                return _isSavingReminder;
            }
            set
            {
                _isSavingReminder = value;
                RaisePropertyChanged(() => IsSavingReminder);
            }
        }
       
        public DateTime ReminderStartDateFrom
        {
            get => _reminderStartDateFrom;
            set
            {
                _reminderStartDateFrom = value;
                RaisePropertyChanged(() => ReminderStartDateFrom);
            }
        }
       
        public DateTime ReminderRepeatUntil
        {
            get => _reminderRepeatUntil;
            set
            {
                _reminderRepeatUntil = value;
                RaisePropertyChanged(() => ReminderRepeatUntil);
            }
        }

        public string TrackerId
        {
            get => _trackerId;
            set
            {
                _trackerId = value;
                RaisePropertyChanged(() => TrackerId);
            }
        }

        public TrackerInfo TrackerInfo
        {
            get => _trackerInfo;
            set
            {
                _trackerInfo = value;
                RaisePropertyChanged(() => TrackerInfo);
            }
        }

        /// <summary>
        /// Each read creates a new Command; overlapping runs are prevented by the IsClicked check
        /// inside the method, not by the command.
        /// </summary>
        public ICommand SaveReminderSettingCommand => new Command(async () => await SaveReminderSetting());

        public ICommand GetReminderSettingCommand => new Command(async () => await GetReminderSetting());

        /// <summary>
        /// Closes the modal without saving anything.
        /// </summary>
        public ICommand JsActionCancelCommand => new Command(async () => await NavigationService.RemoveModalAsync());


        /// <summary>
        /// Expects the tracker id as a string. The tracker is fetched before the title is set, and
        /// base initialization runs last.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            TrackerId = navigationData as string;
            TrackerInfo = await _trackerService.GetTracker(TrackerId);
            PageTitle = TrackerInfo.Name;
            await base.InitializeAsync(navigationData);
        }
       
        public async Task SaveReminderSetting()
        {
            try
            {
                // Ignores the tap while another save or load is still in progress.
                if (IsClicked)
                    return;

                IsBusy = true;
                IsClicked = true;
                IsSavingReminder = true;
                // Several properties are stored inverted: TodayOnlyReminder true gives IsReminder
                // false, and ReminderOn false gives Pause true. Times is left empty when
                // RemindAtSpecificTime is off.
                UserAppReminderSetting remSetting = new UserAppReminderSetting()
                {
                    DataType = DataType.Tracker,
                    RecordId = TrackerId,
                    Times = RemindAtSpecificTime ? ReminderTimes : string.Empty,
                    IsReminder = !TodayOnlyReminder,
                    Pause = !ReminderOn,
                    StartDate = ReminderStartDateFrom,
                    EndDate = ReminderRepeatUntil,
                    Interval = Interval,
                    WeekDay = ReminderWeekDay
                };

                // The picker key is converted to an int and cast to the enum, for example "3"
                // becomes (ReminderSchedule)3.
                remSetting.Schedule = (ReminderSchedule)Convert.ToInt32(SelectedReminderShow.Key);

                // An every-day schedule always stores Interval 1, whatever the user typed; for
                // example, an entered 5 is saved as 1.
                if (remSetting.Schedule == ReminderSchedule.EveryDay) 
                {
                    remSetting.Interval = 1;
                }

                // An empty id means no stored setting was loaded or saved yet. In that case the
                // new record's id is kept, so a later save on this instance updates it.
                if(UserAppReminderSettingGId != string.Empty)
                {
                    remSetting.Id = UserAppReminderSettingGId;
                    await _localReminderService.UpdateUserReminderSetting(remSetting);
                }
                else
                {
                    var savedSetting = await _localReminderService.SaveUserReminderSetting(remSetting);
                    UserAppReminderSettingGId = savedSetting.Id;
                }


                // Only recurring reminders trigger LocalReminder.UpdateAll; a today-only save
                // skips rescheduling.
                if (remSetting.IsReminder)
                {
                     await LocalReminder.UpdateAll();
                }

                await ShowSuccess();

                // The flags are cleared before the modal is closed, so the view model is not left
                // busy.
                IsSavingReminder = false;
                IsBusy = false;
                IsClicked = false;
                await NavigationService.RemoveModalAsync();
            }
            catch (Exception ex)
            {
                // On failure the flags are reset so the user can retry, the error is logged and an
                // alert is shown. The modal stays open.
                IsSavingReminder = false;
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("TrackerEntryViewModel - SaveReminderSetting", ex.ToString(), EventLogSeverity.Error);
                await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
            }

        }
       
        /// <summary>
        /// Fills the properties from the stored setting for TrackerId. When none exists (null, or
        /// an empty RecordId) every default stays and the id stays empty, so the next save inserts.
        /// </summary>
        public async Task GetReminderSetting()
        {
            try
            {
                if (IsClicked)
                    return;

                IsBusy = true;
                IsClicked = true;

                var remSetting = await _localReminderService.GetUserReminderSetting(TrackerId);

                if (remSetting != null && remSetting.RecordId != string.Empty)
                {
                    // These lines undo the inversions made in SaveReminderSetting: an empty Times
                    // turns RemindAtSpecificTime off.
                    RemindAtSpecificTime = remSetting.Times != string.Empty;
                    TodayOnlyReminder = !remSetting.IsReminder;
                    ReminderOn = !remSetting.Pause;
                    // A start year of 1900 is treated as "no dates stored", keeping the defaults
                    // of now to one year ahead.
                    if (remSetting.StartDate.Year != 1900)
                    {
                        ReminderStartDateFrom = remSetting.StartDate;
                        ReminderRepeatUntil = remSetting.EndDate;
                    }
                    ReminderWeekDay = remSetting.WeekDay;
                    ReminderTimes = remSetting.Times;
                    Interval = remSetting.Interval;
                    UserAppReminderSettingGId = remSetting.Id;
                    // If no key matches the stored schedule, SingleOrDefault yields a default pair
                    // whose key is null.
                    SelectedReminderShow = ReminderShowList.SingleOrDefault(p => p.Key == ((int)remSetting.Schedule).ToString());
                    // The picker index is the schedule minus one, for example schedule 3 gives
                    // index 2. This relies on the picker listing keys "1", "2", "3" at positions
                    // 0, 1, 2.
                    ShowPickerSelectedIndex = (int)remSetting.Schedule - 1 ;
                }

                IsBusy = false;
                IsClicked = false;

            }
            catch (Exception ex)
            {
                // A failed load only resets the flags and logs the error. No alert is shown, and
                // any properties assigned before the exception keep their new values.
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("TrackerEntryViewModel - GetReminderSetting", ex.ToString(), EventLogSeverity.Error);
            }

        }
    }
}
