/*
 * Lets the user set up a reminder: its start and end dates, which weekdays it repeats on, and one
 * or more times of day. The constructor takes the view model from the locator and binds to it,
 * then starts an async load that copies saved settings into the controls. After that, tap and
 * change handlers keep the view model up to date. The weekday choice is a comma-terminated digit
 * string that lives in WeekDays and is copied to the view model on each change. Extra time rows
 * are added to TimePickerGrid in code and found again later through their StyleId prefixes, both
 * when deleting and when saving.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Renderers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Common
{
    public partial class UserReminder : BaseContentPage
    {
        #region Global Variables
        /// <summary>
        /// Resolved once in the constructor; every handler reads and writes reminder state through
        /// this instance.
        /// </summary>
        TrackerReminderViewModel _viewModel;
        /// <summary>
        /// Highest grid row used by a time picker added in code; each add increments it first, so
        /// the first added pair goes in row 1.
        /// </summary>
        int _timePickerGridRowNumber;
        /// <summary>
        /// Selected weekdays as digits, each followed by a comma, with Monday as 1 and Sunday as 7.
        /// The default selects all seven days and is used when no saved value exists.
        /// </summary>
        string WeekDays = "1,2,3,4,5,6,7,";
        #endregion

        #region Constructor
        public UserReminder()
        {
            // The view model is resolved before InitializeComponent so it is ready when
            // BindingContext is set right after.
            _viewModel = ViewModelLocator.Resolve<TrackerReminderViewModel>();
            InitializeComponent();
            BindingContext = _viewModel;
            // Started without being awaited (async void), so the constructor returns before the
            // saved settings reach the controls.
            LoadReminderSetting();
        }

        #endregion

        protected override void OnAppearing()
        {
        }

        #region Event Handler

        private void StartFromDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            CustomDatePicker CustomDatePicker = (CustomDatePicker)sender;
            if (CustomDatePicker != null)
            {
                var NewDate = e.NewDate.Date;
                // Writes back only the date part, dropping any time of day, so the picker and the
                // view model hold the same midnight value.
                CustomDatePicker.Date = e.NewDate.Date;
                _viewModel.ReminderStartDateFrom = e.NewDate.Date;
            }
        }

        private void RepeatUntilDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            CustomDatePicker CustomDatePicker = (CustomDatePicker)sender;
            if (CustomDatePicker != null)
            {
                var NewDate = e.NewDate.Date;
                CustomDatePicker.Date = e.NewDate.Date;
                // Stored as a midnight date, the same way as the start date.
                _viewModel.ReminderRepeatUntil = e.NewDate.Date;
            }
        }

        private void SpecificTimeSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            if (SpecificTimeSwitch != null)
            {
                // The time rows and their label show only while the switch is on.
                TimePickerGrid.IsVisible = SpecificTimeSwitch.IsToggled;
                TimesLabel.IsVisible = SpecificTimeSwitch.IsToggled;
            }
        }

        private async void LoadReminderSetting()
        {
            // The controls are filled only after the view model has fetched the stored settings.
            await _viewModel.GetReminderSetting();
            StartFromDatePicker.Date = _viewModel.ReminderStartDateFrom;
            RepeatUntilDatePicker.Date = _viewModel.ReminderRepeatUntil;
            ShowPicker.SelectedIndex = _viewModel.ShowPickerSelectedIndex;

            // When the view model holds a weekday string, each day label gets its selected or
            // unselected style from it. Otherwise the default in WeekDays is pushed to the view
            // model, so a new reminder starts with all days selected.
            if (_viewModel.ReminderWeekDay != string.Empty)
            {
                WeekDays = _viewModel.ReminderWeekDay;
                var Selectedstyle = (Style)Application.Current.Resources["WeekDayPickerSelectedRoundedLabelStyle"];
                var unSelectedStyle = (Style)Application.Current.Resources["WeekDayPickerRoundedLabelStyle"];
                // Each day is a single digit, so a plain Contains check is enough. For example,
                // "1,3,5," selects Monday, Wednesday and Friday.
                if (WeekDays.Contains("1"))
                {
                    MonRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    MonRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("2"))
                {
                    TueRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    TueRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("3"))
                {
                    WedRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    WedRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("4"))
                {
                    ThuRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    ThuRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("5"))
                {
                    FriRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    FriRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("6"))
                {
                    SatRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    SatRoundedLabelCheckbox.Style = unSelectedStyle;
                }

                if (WeekDays.Contains("7"))
                {
                    SunRoundedLabelCheckbox.Style = Selectedstyle;
                }
                else
                {
                    SunRoundedLabelCheckbox.Style = unSelectedStyle;
                }
            }
            else
            {
                _viewModel.ReminderWeekDay = WeekDays;
            }


            if (_viewModel.ReminderTimes != string.Empty)
            {
                // Saved times end with a comma, so Split returns one more element than there are
                // times. For example, "08:30:00,14:00:00," gives three items: the first goes to
                // ReminderTimePicker, the second gets an added row, and the empty third fails
                // TryParse and is skipped.
                var arrayofTimes = _viewModel.ReminderTimes.Split(',');
                var i = 0;
                if (arrayofTimes.Length > 1)
                {
                    foreach (var item in arrayofTimes)
                    {
                        TimeSpan time;

                        // Only index 0 goes to the main picker. If the first item fails to parse,
                        // i still increments, so later valid times each get an added row and the
                        // main picker keeps its value.
                        if (TimeSpan.TryParse(item, out time) && i == 0)
                        {

                            ReminderTimePicker.Time = time;
                        }
                        else if (TimeSpan.TryParse(item, out time))
                        {
                            AddTimePicker(time);
                        }
                        i++;
                    }
                }
                else if (arrayofTimes.Length == 1)
                {
                    TimeSpan time;
                    if (TimeSpan.TryParse(arrayofTimes[0], out time))
                    {
                        ReminderTimePicker.Time = time;
                    }
                }

            }
            else
            {
                // With no saved times, the main picker shows the current time of day.
                ReminderTimePicker.Time = DateTime.Now.TimeOfDay;
            }
            // Set only after all controls hold their loaded values.
            _viewModel.ReminderSettingsLoaded = true;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each tap adds one more time row, starting at the current time of day.
            AddTimePicker(DateTime.Now.TimeOfDay);
        }

        void AddTimePicker(TimeSpan time)
        {
            // Increments first, so the new picker and its delete icon share the new row index. The
            // index also goes into their StyleIds.
            _timePickerGridRowNumber++;
            TimePicker TimePickerLabel = new TimePicker
            {
                Format = "T",
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Time = time,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            PickerProperties.SetBorderColor(TimePickerLabel, (Color)Application.Current.Resources["BaseTextColor"]);
            PickerProperties.SetBorderStyle(TimePickerLabel, BorderStyle.ShowBorderAndDivider);
            PickerProperties.SetBorderWidth(TimePickerLabel, 0);
            // The "timePickerlabel_" prefix is how the save handler finds the pickers whose times
            // it collects.
            TimePickerLabel.StyleId = "timePickerlabel_" + _timePickerGridRowNumber.ToString();
            TimePickerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TimePickerGrid.Children.Add(TimePickerLabel, 0, _timePickerGridRowNumber);
            Label RoundedLabelCheckbox = new Label
            {
                Text = Helpers.Fonts.JalvoriaIconsFont.MinusRound,
                Style = (Style)Application.Current.Resources["JalvoriaFontIcon"],
                FontSize = 22,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)Application.Current.Resources["BaseTextColor"]
            };
            // The "deletetimelabel_" prefix plus the row number lets the loop below tell this
            // row's delete icon from the older ones.
            RoundedLabelCheckbox.StyleId = "deletetimelabel_" + _timePickerGridRowNumber.ToString();
            TapGestureRecognizer DeleteTimePickerLabelTapGestureRecognizer = new TapGestureRecognizer();
            DeleteTimePickerLabelTapGestureRecognizer.Tapped += DeleteTimePickerLabel_TapGestureRecognizer_Tapped;
            RoundedLabelCheckbox.GestureRecognizers.Add(DeleteTimePickerLabelTapGestureRecognizer);
            TimePickerGrid.Children.Add(RoundedLabelCheckbox, 1, _timePickerGridRowNumber);

            // Once the grid holds more than four children, every delete icon except the newest is
            // turned white and disabled. Only the last added row stays removable, which matches
            // DeleteTimePicker always removing the last two children.
            if (TimePickerGrid.Children.Count > 4)
            {
                foreach (var item in TimePickerGrid.Children)
                {
                    if (item.StyleId.Contains("deletetimelabel_"))
                    {
                        Label Datalabel = (Label)item;
                        if (!Datalabel.StyleId.Contains("deletetimelabel_" + _timePickerGridRowNumber.ToString()))
                        {
                            Datalabel.TextColor = Color.White;
                            Datalabel.IsEnabled = false;
                        }
                    }
                }
            }
        }

        private void DeleteTimePickerLabel_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DeleteTimePicker();
        }

        void DeleteTimePicker()
        {
            var countofGridRow = TimePickerGrid.Children.Count;
            // Removes the last two children: the delete icon, then the time picker, since
            // AddTimePicker adds them as a pair in that order. The row counter is not decremented,
            // so a later add places its pair in a higher row.
            TimePickerGrid.Children.RemoveAt(countofGridRow - 1);
            countofGridRow = TimePickerGrid.Children.Count;
            TimePickerGrid.Children.RemoveAt(countofGridRow - 1);
            countofGridRow = TimePickerGrid.Children.Count;
            int l = 1;
            // With more than two children left, the last child is found with a 1-based counter. If
            // it is a delete icon, its color is restored and it is enabled again. For example, 6
            // children become 4, and the icon at position 4 becomes the active one.
            if (countofGridRow > 2)
            {
                foreach (var item in TimePickerGrid.Children)
                {
                    if (l == countofGridRow)
                    {
                        if (item.StyleId.Contains("deletetimelabel_"))
                        {
                            Label DeleteTimeLabel = (Label)item;
                            DeleteTimeLabel.TextColor = (Color)Application.Current.Resources["BaseTextColor"];
                            DeleteTimeLabel.IsEnabled = true;
                            break;
                        }
                    }
                    l++;                   
                }
            }
        }

        private async void ReminderSaveButton_Clicked(object sender, EventArgs e)
        {
            var ReminderTimes = string.Empty;
            // The time list is rebuilt from the grid only when specific times are on. Otherwise
            // the view model keeps the times it already had.
            if (_viewModel.RemindAtSpecificTime == true)
            {
                foreach (var item in TimePickerGrid.Children)
                {
                    if (item.StyleId.Contains("timePickerlabel_"))
                    {
                        //Create a TimePicker object from each item of grid
                        TimePicker itemvalue = (TimePicker)item;
                        // Each time is written with a trailing comma, as in "08:30:00,14:00:00,".
                        // This is the format the load code splits apart.
                        ReminderTimes = ReminderTimes + itemvalue.Time.ToString() + ",";
                    }
                }
                _viewModel.ReminderTimes = ReminderTimes;
            }
            await _viewModel.SaveReminderSetting();
            // The success message is shown after the save call has been awaited.
            await DisplayAlert(AppResources.ReminderSettingSuccessTitle, AppResources.ReminderSettingSuccessDescription, AppResources.LabelOk);
        }

        private void ShowPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The weekday grid is shown only for the first option; any other index hides it.
            if (ShowPicker.SelectedIndex == 0)
                WeekGrid.IsVisible = true;
            else
                WeekGrid.IsVisible = false;
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            // Each of the seven tap handlers passes its own day to ReplaceStyle. The handlers
            // differ only in that day.
            ReplaceStyle(roundedLabel, DayOfTheWeek.Mon);
        }

        private void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Tue);
        }

        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Wed);
        }

        private void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Thu);
        }

        private void TapGestureRecognizer_Tapped_5(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Fri);
        }

        private void TapGestureRecognizer_Tapped_6(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Sat);
        }

        private void TapGestureRecognizer_Tapped_7(object sender, EventArgs e)
        {
            var roundedLabel = (RoundedLabel)sender;
            ReplaceStyle(roundedLabel, DayOfTheWeek.Sun);
        }

        void ReplaceStyle(RoundedLabel roundedLabel, DayOfTheWeek d)
        {
            if (roundedLabel != null)
            {
                var flag = false;
                var checkIfeExist = roundedLabel.Style;
                // The style is compared by reference to the shared resource instance, so a label
                // counts as selected only if it holds that exact Style object.
                if (roundedLabel.Style == (Style)Application.Current.Resources["WeekDayPickerSelectedRoundedLabelStyle"])
                {
                    roundedLabel.Style = (Style)Application.Current.Resources["WeekDayPickerRoundedLabelStyle"];
                    flag = false;
                }
                else
                {
                    roundedLabel.Style = (Style)Application.Current.Resources["WeekDayPickerSelectedRoundedLabelStyle"];
                    // flag is true when the day has just been selected and false when it has just
                    // been cleared.
                    flag = true;
                }

                switch (d)
                {
                    case DayOfTheWeek.Mon:
                        if (flag == true)
                            WeekDays += "1,";
                        else
                            WeekDays = WeekDays.Replace("1,", string.Empty);
                        break;
                    case DayOfTheWeek.Tue:
                        if (flag == true)
                            WeekDays += "2,";
                        else
                            WeekDays = WeekDays.Replace("2,", string.Empty);
                        break;
                    case DayOfTheWeek.Wed:
                        if (flag == true)
                            WeekDays += "3,";
                        else
                            WeekDays = WeekDays.Replace("3,", string.Empty);
                        break;
                    case DayOfTheWeek.Thu:
                        if (flag == true)
                            WeekDays += "4,";
                        else
                            WeekDays = WeekDays.Replace("4,", string.Empty);
                        break;
                    case DayOfTheWeek.Fri:
                        if (flag == true)
                            WeekDays += "5,";
                        else
                            WeekDays = WeekDays.Replace("5,", string.Empty);
                        break;
                    case DayOfTheWeek.Sat:
                        if (flag == true)
                            WeekDays += "6,";
                        else
                            WeekDays = WeekDays.Replace("6,", string.Empty);
                        break;
                    case DayOfTheWeek.Sun:
                        if (flag == true)
                            WeekDays += "7,";
                        else
                            WeekDays = WeekDays.Replace("7,", string.Empty);
                        break;
                }

                // After each tap the whole updated string is copied to the view model, so a later
                // save uses the current selection.
                _viewModel.ReminderWeekDay = WeekDays;
            }
        }
        #endregion
    }
}
