/*
 * Drives a local reminder demo and implements INotifyPropertyChanged itself rather than using
 * ViewModelBase. The user sets a switch, a date, a time and a message. SaveCommand combines the
 * date and time into one DateTime and schedules a notification with id 0 through the platform
 * ILocalNotificationService. Turning the switch off resets the inputs and cancels that same id.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Notification;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class LocalNotificationViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        Command _saveCommand;
        public Command SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                SetProperty(ref _saveCommand, value);
            }
        }


        private bool _notificationONOFF;
        /// <summary>
        /// The setter runs Switch_Toggled on every assignment, even when SetProperty found the
        /// value unchanged and raised nothing.
        /// </summary>
        public bool NotificationONOFF
        {
            get { return _notificationONOFF; }
            set
            {
                SetProperty(ref _notificationONOFF, value);
                Switch_Toggled();
            }
        }

        private void Switch_Toggled()
        {
            // Only the off state acts: the message is cleared, the date and time return to now,
            // and notification 0 is cancelled. Switching on changes nothing until Save.
            if (!NotificationONOFF)
            {
                MessageText = string.Empty;
                SelectedTime = DateTime.Now.TimeOfDay;
                SelectedDate = DateTime.Today;
                DependencyService.Get<ILocalNotificationService>().Cancel(0);
            }
        }

        private DateTime _selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                SetProperty(ref _selectedDate, value);
            }
        }

        private TimeSpan _selectedTime = DateTime.Now.TimeOfDay;
        public TimeSpan SelectedTime
        {
            get { return _selectedTime; }
            set
            {
                SetProperty(ref _selectedTime, value);
            }
        }

        private string _messageText;
        public string MessageText
        {
            get { return _messageText; }
            set
            {
                SetProperty(ref _messageText, value);
            }
        }

        public LocalNotificationViewModel()
        {
            SaveCommand = new Command(() =>
            {
                SaveLocalNotification();
            });

        }

        void SaveLocalNotification()
        {
            if (NotificationONOFF)
            {
                // Month and day are padded to two digits, e.g. month 3 becomes 03, so the text
                // fits the MM-dd-yyyy pattern parsed below.
                var StrMonth = SelectedDate.Date.Month.ToString("00");
                var StrDay = SelectedDate.Date.Day.ToString("00");
                var StrYear = SelectedDate.Date.Year.ToString();

                var dateSring = StrMonth + "-" + StrDay + "-" + StrYear;

                // The time becomes 24-hour HH:mm text, so seconds are dropped: 14:05:30 becomes
                // 14:05.
                var time = DateTimeUtility.ParseExact(SelectedTime.ToString()).ToString("HH:mm");

                // The invariant culture makes the parse independent of the device's date settings.
                var notificationDateTime = DateTime.ParseExact(dateSring + " " + time, "MM-dd-yyyy HH:mm", CultureInfo.InvariantCulture);

                

                // MessageText decides whether scheduling happens and becomes the description; the
                // notification's title and summary come from the fixed strings below.
                if (!string.IsNullOrEmpty(MessageText))
                {
                    // Any earlier notification with id 0 is cancelled before the new one is
                    // scheduled.
                    DependencyService.Get<ILocalNotificationService>().Cancel(0);
                    NotificationItem notification = new NotificationItem();
                    notification.Title = "Paracetamol";
                    notification.Description = MessageText;
                    notification.NotificationId = 0;
                    notification.NotificationDateTime = notificationDateTime;
                    notification.Summary = "Medicine Reminder";
                    DependencyService.Get<ILocalNotificationService>().ScheduleLocalNotification(notification);
                    // DisplayAlert is not awaited, so the method returns while the alert is still
                    // open.
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("LocalNotificationDemo", "Notification details saved successfully ", "Ok");
                }
                else
                {
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert("LocalNotificationDemo", "Please enter meassage", "OK");
                }
            }
            else
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("LocalNotificationDemo", "Please switch on notification", "OK");
            }
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            // Equal values return false without storing or raising PropertyChanged. Otherwise
            // onChanged runs after the store and before the event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


    }
}
