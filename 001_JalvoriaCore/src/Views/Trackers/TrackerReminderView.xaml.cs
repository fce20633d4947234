/*
 * Runs the reminder settings page. It waits for the view model to report a TrackerId, then copies
 * the stored reminder into the controls: dates, schedule picker, weekday buttons and a row of time
 * pickers for each stored time. Each time row is a Grid whose StyleId is a random id. timeItems
 * keeps those ids in the order they were added, and the row's picker and delete button carry the
 * same id after a prefix, so any row's controls can be found from its id. When the view model
 * raises IsSavingReminder as true, the picker times are written back into ReminderTimes as a
 * comma-separated string. Any other property change re-decides from Settings whether the controls
 * or an unavailable message are shown.
 */
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Trackers
{
    public partial class TrackerReminderView : BaseContentPage
    {
        private TrackerReminderViewModel _viewModel;
        /// <summary>
        /// Comma-terminated list of day digits, with Monday to Saturday as 1 to 6 and Sunday as 0,
        /// as ReplaceStyle maps them. The default selects all seven days. Every entry ends in a
        /// comma so that one day can be removed with Replace("n,"), for example "3,".
        /// </summary>
        private string WeekDays = "1,2,3,4,5,6,0,";
        /// <summary>
        /// Ids of the time rows, in the order they were added. A count of 12 hides the add button,
        /// and a count of 1 blocks deletion, so at least one row stays once any row exists.
        /// </summary>
        private List<string> timeItems = new List<string>();
        int _timePickerGridRowNumber;
        public TrackerReminderView()
        {
            InitializeComponent();
            // The page relies on InitializeComponent having set a TrackerReminderViewModel as
            // BindingContext; if it is another type, the as cast yields null and the subscription
            // on the next line throws.
            _viewModel = this.BindingContext as TrackerReminderViewModel;
            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // The template's save and cancel commands are reassigned to the view model's commands
            // each time the page appears.
            TrakerReminderTemplate.SaveCommand = _viewModel.SaveReminderSettingCommand;
            TrakerReminderTemplate.CancelCommand = _viewModel.JsActionCancelCommand;
        }

        private void InitializekEvent(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Branch order matters. A non-blank TrackerId loads the settings, and IsSavingReminder
        /// turning true collects the times before saving. Every other property change, including a
        /// blank TrackerId, falls through to the visibility rules below, so these are re-evaluated
        /// on each such change.
        /// </summary>
        void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TrackerId" && !string.IsNullOrWhiteSpace(_viewModel.TrackerId))
            {
                LoadReminderSetting();
            }
            else if (e.PropertyName == "IsSavingReminder" && _viewModel.IsSavingReminder == true)
            {
                GetReminderTimes();
            }
            else if (Settings.SubUsername != string.Empty && Settings.IsContributorProfile == true)
            {
                CVUnavailableMessage.IsVisible = true;
                CVReminderOnAndOff.IsVisible = false;
                CVReminderControls.IsVisible = false;
            }
            else if (Settings.PartnerReminderSettingRecordIds.Contains(_viewModel.TrackerId) && _viewModel.TrackerId != String.Empty && Settings.SubUsername == string.Empty)
            {
                ContributingReminderErrorMessageLabel.Text = AppResources.DeleteMyAccountViewTitle;
                CVUnavailableMessage.IsVisible = true;
                CVReminderOnAndOff.IsVisible = false;
                CVReminderControls.IsVisible = false;
            }
            else
            {
                CVUnavailableMessage.IsVisible = false;
                CVReminderOnAndOff.IsVisible = true;
                CVReminderControls.IsVisible = true;
            }
        }
        private void CancelButtonItem_Clicked(object sender, EventArgs e)
        {
            // The IsBusy flag stops a second tap from running cancel while one is in progress; the
            // command runs synchronously between setting and clearing the flag.
            if (_viewModel.IsBusy)
                return;
            _viewModel.IsBusy = true;
            _viewModel.JsActionCancelCommand.Execute(null);
            _viewModel.IsBusy = false;
        }
        private void StartFromDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var datepicker = (DatePicker)sender;
            if (datepicker != null)
            {
                // Only the date part is kept, both on the picker and in the view model.
                datepicker.Date = e.NewDate.Date;
                _viewModel.ReminderStartDateFrom = e.NewDate.Date;
            }
        }
        private void RepeatUntilDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var datepicker = (DatePicker)sender;
            if (datepicker != null)
            {
                datepicker.Date = e.NewDate.Date;
                _viewModel.ReminderRepeatUntil = e.NewDate.Date;
            }
        }
        private void SpecificTimeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (SpecificTimeSwitch != null)
            {
                // Rows are only shown while the switch is on. GetReminderTimes likewise reads the
                // pickers only when RemindAtSpecificTime is true.
                TimesList.IsVisible = SpecificTimeSwitch.IsToggled;
            }
        }
        /// <summary>
        /// This is async void, so callers cannot await it. After GetReminderSetting completes, it
        /// pushes the values into the controls and ends by setting ReminderSettingsLoaded.
        /// </summary>
        private async void LoadReminderSetting()
        {
            await _viewModel.GetReminderSetting();
            StartFromDatePicker.Date = _viewModel.ReminderStartDateFrom;
            RepeatUntilDatePicker.Date = _viewModel.ReminderRepeatUntil;
            ShowPicker.SelectedIndex = _viewModel.ShowPickerSelectedIndex;

            // An empty stored weekday string keeps the all-days default and writes it back to the
            // view model. Otherwise each day button is styled by a substring test, which works
            // because every day is a single digit from 0 to 6.
            if (_viewModel.ReminderWeekDay != String.Empty)
            {
                WeekDays = _viewModel.ReminderWeekDay;
                var buttonStyle = (Xamarin.Forms.Style)Application.Current.Resources["WeekDayPickerSelectedRoundedButtonStyle"];
                var buttonUnselectedStyle = (Xamarin.Forms.Style)Application.Current.Resources["WeekDayPickerUnselectedRoundedButtonStyle"];
                if (WeekDays.Contains("1"))
                    MonRoundedLabelCheckbox.Style = buttonStyle;
                else
                    MonRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("2"))
                    TueRoundedLabelCheckbox.Style = buttonStyle;
                else
                    TueRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("3"))
                    WedRoundedLabelCheckbox.Style = buttonStyle;
                else
                    WedRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("4"))
                    ThuRoundedLabelCheckbox.Style = buttonStyle;
                else
                    ThuRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("5"))
                    FriRoundedLabelCheckbox.Style = buttonStyle;
                else
                    FriRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("6"))
                    SatRoundedLabelCheckbox.Style = buttonStyle;
                else
                    SatRoundedLabelCheckbox.Style = buttonUnselectedStyle;
                if (WeekDays.Contains("0"))
                    SunRoundedLabelCheckbox.Style = buttonStyle;
                else
                    SunRoundedLabelCheckbox.Style = buttonUnselectedStyle;
            }
            else
            {
                _viewModel.ReminderWeekDay = WeekDays;
            }

            if (_viewModel.ReminderTimes != String.Empty)
            {
                // Stored times are split on commas, and entries that fail TimeSpan.TryParse are
                // skipped. For example, "08:00:00,10:00:00" gives two rows. If no entry parses, no
                // row is added.
                var ReminderTimes = _viewModel.ReminderTimes.Split(',');
                if (ReminderTimes.Length > 0)
                {
                    foreach (var time in ReminderTimes)
                    {
                        TimeSpan timeSpan;
                        if (TimeSpan.TryParse(time, out timeSpan) == true)
                        {
                            AddTimePicker(timeSpan);
                        }
                    }
                }
            }
            else
            {
                // With no stored times, one row starts at 08:00, since midnight plus 8 hours has a
                // TimeOfDay of 08:00.
                var time = DateTime.Now.Date.AddHours(8);
                AddTimePicker(time.TimeOfDay);
            }
            _viewModel.ReminderSettingsLoaded = true;
        }
        private void AddTimePicker(TimeSpan time)
        {
            // A GUID without hyphens gives a 32-character id that is used as the grid's StyleId
            // and as the suffix of its children's StyleIds.
            string rand = Guid.NewGuid().ToString().Replace("-", string.Empty);

            var grid = new Grid()
            {
                StyleId = rand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            var column1 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
            // A fixed 80-unit column holds the delete button, and the picker fills the star
            // column.
            var column2 = new ColumnDefinition { Width = new GridLength(80) };
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);
            var timePicker = new TimePicker()
            {
                Format = "HH:mm",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Time = time,
                VerticalOptions = LayoutOptions.EndAndExpand,

            };
            UXDivers.Grial.PickerProperties.SetBorderStyle(timePicker, UXDivers.Grial.BorderStyle.Line);
            UXDivers.Grial.PickerProperties.SetBorderCornerRadius(timePicker, 5);
            // This prefix lets GetReminderTimes and AddTimePickerButton_Clicked find the picker
            // inside a row from the row id.
            timePicker.StyleId = "timePickerControl_" + rand;

            var deleteButton = new Button()
            {
                Text = "\ue945",
                Style = (Xamarin.Forms.Style)Application.Current.Resources["FontIcon"],
                TextColor = (Color)Application.Current.Resources["ComplementColor"],
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(24, 0, 0, 0),
                Padding = 0,
                FontSize = 30,
            };
            // DeleteTimeButton_Clicked strips this prefix to recover the row id.
            deleteButton.StyleId = "deletetimelabel_" + rand;
            deleteButton.Clicked += DeleteTimeButton_Clicked;
            grid.Children.Add(timePicker, 0, 0);
            grid.Children.Add(deleteButton, 1, 0);

            // The layout child and the id are added together. The lookups in GetReminderTimes and
            // AddTimePickerButton_Clicked cast whatever they find, so every id must keep a
            // matching grid in TimesList.
            TimesList.Children.Add(grid);
            timeItems.Add(rand);
        }

        private void DeleteTimeButton_Clicked(object sender, EventArgs e)
        {
            // The last remaining row cannot be deleted.
            if (timeItems.Count == 1)
            {
                return;
            }
            var timeGridId = ((Button)sender).StyleId.ToString().Replace("deletetimelabel_", string.Empty);
            DeleteTimePicker(timeGridId);


        }
        private void DeleteTimePicker(string id)
        {
            // This removes the grid whose StyleId equals the id, then the id itself. Dropping
            // below 12 rows shows the add button again.
            TimesList.Children.Remove(TimesList.Children.Where(x => x.StyleId == id).FirstOrDefault());
            timeItems.Remove(id);
            if (timeItems.Count < 12)
            {
                AddTimeButton.IsVisible = true;
            }
        }
        async void ReminderSaveButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await _viewModel.SaveReminderSetting();
        }
        /// <summary>
        /// Builds the times string in timeItems order from each picker's TimeSpan. For example,
        /// rows at 08:00 and 10:00 produce "08:00:00,10:00:00", which is the form
        /// LoadReminderSetting parses. When RemindAtSpecificTime is false, ReminderTimes is left
        /// unchanged.
        /// </summary>
        private void GetReminderTimes()
        {
            StringBuilder sbtime = new StringBuilder();
            if (_viewModel.RemindAtSpecificTime == true)
            {
                foreach (var id in timeItems)
                {
                    var startTimePicker = (TimePicker)((Grid)TimesList.Children.Where(x => x.StyleId == id).FirstOrDefault()).Children.Where(x => x.StyleId == "timePickerControl_" + id).FirstOrDefault();
                    sbtime.Append(startTimePicker.Time);
                    sbtime.Append(",");
                }
                //remove last ","
                if (sbtime.Length > 0)
                {
                    // Drops the trailing comma left by the loop.
                    sbtime.Remove(sbtime.Length - 1, 1);
                }
                _viewModel.ReminderTimes = sbtime.ToString();
            }
        }
        private void ShowPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is zero-based and is compared after adding one, so index 0 matches a
            // ReminderSchedule value of 1. The weekday grid and the interval block are each shown
            // only for their own schedule, and both are hidden otherwise.
            if (ShowPicker.SelectedIndex + 1 == (int)Models.ReminderSchedule.SpecificWeekDays)
            {
                WeekGrid.IsVisible = true;
                IntervalFieldBlock.IsVisible = false;
            }
            else if (ShowPicker.SelectedIndex + 1 == (int)Models.ReminderSchedule.DaysInternal)
            {
                WeekGrid.IsVisible = false;
                IntervalFieldBlock.IsVisible = true;
            }
            else
            {
                WeekGrid.IsVisible = false;
                IntervalFieldBlock.IsVisible = false;
            }
        }

        /// <summary>
        /// Each of the seven tap handlers passes one fixed day to ReplaceStyle. The sender is cast
        /// to Button, so a sender of any other type throws InvalidCastException.
        /// </summary>
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Mon);
        }
        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Tue);
        }
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Wed);
        }
        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Thu);
        }
        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Fri);
        }
        private void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Sat);
        }
        private void TapGestureRecognizer_Tapped_7(object sender, EventArgs e)
        {
            var label = (Button)sender;
            ReplaceStyle(label, DayOfTheWeek.Sun);
        }

        /// <summary>
        /// Toggles a day button and updates WeekDays to match. A selected button becomes unselected
        /// and its digit is removed; any other button becomes selected and its digit is appended.
        /// For example, from the default "1,2,3,4,5,6,0,", deselecting Wednesday gives
        /// "1,2,4,5,6,0,", and selecting it again gives "1,2,4,5,6,0,3,". The order of digits
        /// therefore isn't kept. The result is written to the view model after every toggle.
        /// </summary>
        private void ReplaceStyle(Button button, DayOfTheWeek d)
        {
            if (null != button)
            {
                bool select = false;
                // The Style is compared by reference with the resource object, so a button
                // carrying any other style counts as unselected and becomes selected.
                if (button.Style == (Xamarin.Forms.Style)Application.Current.Resources["WeekDayPickerSelectedRoundedButtonStyle"])
                {
                    button.Style = (Xamarin.Forms.Style)Application.Current.Resources["WeekDayPickerUnselectedRoundedButtonStyle"];
                    select = false;
                }
                else
                {
                    button.Style = (Xamarin.Forms.Style)Application.Current.Resources["WeekDayPickerSelectedRoundedButtonStyle"];
                    select = true;
                }
                switch (d)
                {
                    case DayOfTheWeek.Mon:
                        if (select == true)
                            WeekDays += "1" + ",";
                        else
                            WeekDays = WeekDays.Replace("1" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Tue:
                        if (select == true)
                            WeekDays += "2" + ",";
                        else
                            WeekDays = WeekDays.Replace("2" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Wed:
                        if (select == true)
                            WeekDays += "3" + ",";
                        else
                            WeekDays = WeekDays.Replace("3" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Thu:
                        if (select == true)
                            WeekDays += "4" + ",";
                        else
                            WeekDays = WeekDays.Replace("4" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Fri:
                        if (select == true)
                            WeekDays += "5" + ",";
                        else
                            WeekDays = WeekDays.Replace("5" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Sat:
                        if (select == true)
                            WeekDays += "6" + ",";
                        else
                            WeekDays = WeekDays.Replace("6" + ",", string.Empty);
                        break;
                    case DayOfTheWeek.Sun:
                        if (select == true)
                            WeekDays += "0" + ",";
                        else
                            WeekDays = WeekDays.Replace("0" + ",", string.Empty);
                        break;
                }
                _viewModel.ReminderWeekDay = WeekDays;
            }
        }

        /// <summary>
        /// A new row's time is derived from the last row's time. Below 22 hours it adds 2 hours, so
        /// 08:00 becomes 10:00. From 22:00 on it adds one minute and wraps at a day, so 23:59
        /// becomes 00:00 through the modulo of TicksPerDay. With no rows, the new row starts at
        /// 08:00.
        /// </summary>
        private void AddTimePickerButton_Clicked(object sender, EventArgs e)
        {
            if (timeItems.Count > 0)
            {
                var lastTimeId = timeItems[timeItems.Count - 1];
                var lastTimePicker = (TimePicker)((Grid)TimesList.Children.Where(x => x.StyleId == lastTimeId).FirstOrDefault()).Children.Where(x => x.StyleId == "timePickerControl_" + lastTimeId).FirstOrDefault();
                var dt = lastTimePicker.Time;
                if (dt.TotalHours < 22)
                {
                    dt = lastTimePicker.Time;
                    AddTimePicker(dt.Add(DateTime.Now.Date.AddHours(2).TimeOfDay));
                }
                else
                {
                    dt = lastTimePicker.Time;
                    AddTimePicker(TimeSpan.FromTicks(dt.Add(DateTime.Now.Date.AddMinutes(1).TimeOfDay).Ticks % TimeSpan.TicksPerDay));
                }

            }
            else
            {
                var time = DateTime.Now.Date.AddHours(8);
                AddTimePicker(time.TimeOfDay);
            }
            // Reaching 12 rows hides the add button; DeleteTimePicker shows it again when a row is
            // removed.
            if (timeItems.Count == 12)
            {
                AddTimeButton.IsVisible = false;
            }
        }

        private void IntervalField_Changed(object sender, TextChangedEventArgs e)
        {
            // Only the exact text "1" uses the singular label. Any other text, including empty
            // text, uses the plural.
            if (IntervalField.Text == "1")
            {
                IntervalDaysLabel.Text = AppResources.StringDay;
            }
            else
            {
                IntervalDaysLabel.Text = AppResources.StringDays;
            }
        }

        private void ShowPickerArrow_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens it, so the arrow acts as part of the picker.
            ShowPicker.Focus();
        }
    }
}
