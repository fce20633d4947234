/*
 * These tests cover reminders: seeding them into the stored user, scheduling them as phone alarms,
 * editing them from the reminder pages and the record forms, and tapping the notifications they
 * raise. AtHome and DailyReminder are shared with the other test classes. Alarms are read from the
 * alarms command, whose lines give the time and an interval in TimeSpan format; for example,
 * "1.00:00:00" is one day and "7.00:00:00" is seven. The app schedules alarms from the back end
 * when it opens, when the reminders are reset, and when a record form is saved, so some tests poll
 * until the alarm appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs N01-N11: reminders and the notifications they show.</summary>
    public class ReminderTests
    {
        /// <summary>
        /// This is the record ID of the tracker that DailyReminder points at; N01 looks for it
        /// among the disabled notifications.
        /// </summary>
        internal const string HowAmIDoing = "93a05fcb-2186-4d68-9e3b-624ce9717917";

        /// <summary>A phone logged in with the seeded participant, past the consents and the welcome, on its home page.</summary>
        internal static Phone AtHome(Action<ApiUser> seed = null, string timeZone = null)
        {
            // With no time zone given, the phone gets no environment entries; otherwise TZ sets
            // the phone's zone.
            var phone = new Phone(timeZone == null ? null : new Dictionary<string, string> { { "TZ", timeZone } });
            // The seed changes the stored user before GoHome, so the app sees those reminders when
            // it opens and schedules them.
            seed?.Invoke(phone.User());
            phone.GoHome();
            return phone;
        }


        /// <summary>A tracker reminder as the tracker's reminder page stores it: daily at 19:00.</summary>
        internal static JsonObject DailyReminder(string id = "rs-daily") => new JsonObject
        {
            ["id"] = id, ["dataType"] = 12, ["recordId"] = HowAmIDoing, ["times"] = "19:00:00", ["schedule"] = 1, ["isReminder"] = true, ["pause"] = false
        };

        static string OpenMyReminders(Phone phone)
        {
            phone.Menu("NavigationStringMore");
            // The returned screen is the reminders list.
            return phone.TapItem("NavigationStringMyReminders");
        }

        [Fact]
        public void N01_SwitchingAReminderOffSavesItAndCancelsItsAlarm()
        {
            using var phone = AtHome(u => u.ReminderSettings.Add(DailyReminder()));
            var screen = OpenMyReminders(phone);
            Assert.Contains("How am I doing", screen);

            // The reminder's switch shows on, and toggling it turns it off before the save.
            phone.Do("toggle " + phone.Find("switch: on"));
            phone.Tap("ButtonSave");

            // Switching off is stored as a disabled-notification entry for the tracker's record,
            // and its alarm is cancelled.
            Assert.Contains(HowAmIDoing, phone.User().DisabledNotifications.Select(d => d.Str("recordId")));
            Assert.Contains("(none)", phone.Do("alarms"));
        }

        [Fact]
        public void N02_AddAReminderOffersTheKindsAndOpensTheChosenOne()
        {
            using var phone = AtHome();
            OpenMyReminders(phone);

            var sheet = phone.Tap("ButtonAddReminder");
            Assert.Contains("MedicinesListViewPageTitle", sheet);
            Assert.Contains("ImmunisationsListViewPageTitle", sheet);

            // The == line is the opened page's heading, so choosing the tracker kind opens the
            // tracker page.
            Assert.Contains("== TrackerViewStringTitle", phone.Tap("TrackerViewStringTitle"));
        }

        [Fact]
        public void N03_ResetRemindersSchedulesWhatTheBackEndHolds()
        {
            using var phone = AtHome(u => u.ReminderSettings.Add(DailyReminder()));
            var morning = DailyReminder("rs-morning");
            morning["times"] = "07:00:00";
            // The stored reminder is replaced only after opening, so the alarms still hold 19:00
            // until the reset reads the 07:00 one.
            phone.User().ReminderSettings[0] = morning;

            phone.Menu("NavigationStringMore");
            phone.TapItem("NavigationStringResetReminders");
            phone.Do("answer StringSetReminders");

            var alarms = phone.Do("alarms");
            Assert.Contains("07:00 every 1.00:00:00", alarms);
            Assert.DoesNotContain("19:00", alarms);
            // The store holds one device, and its notifications hold one entry, so the reset
            // replaced the alarm rather than adding to it.
            Assert.Single(phone.Store.DeviceNotifications.Values.Single());
        }

        [Fact]
        public void N04_OpeningTheAppSchedulesTheUsersReminders()
        {
            using var phone = AtHome(u => u.ReminderSettings.Add(DailyReminder()));

            // Opening the app schedules the seeded reminder daily at its time, aimed at
            // LocalNotifierIntent.
            Assert.Contains("19:00 every 1.00:00:00 LocalNotifierIntent", phone.Do("alarms"));
            Assert.Single(phone.Store.DeviceNotifications.Values.Single());
        }

        /// <summary>Each row: the job, the hub's row, the form's name field, and its date fields (typed with the reminder's day).</summary>
        public static TheoryData<string, string, string, string[]> RecordReminders => new TheoryData<string, string, string, string[]>
        {
            { "N05", "NavigationStringMedicines", "Medicine name", new string[0] },
            { "N06", "NavigationStringAppointments", "Title", new[] { "Date" } },
            { "N07", "NavigationStringProcedures", "Procedure name", new[] { "Date" } },
            { "N08", "NavigationStringImmunisation", "Immunisation name", new[] { "Date", "Next due" } },
        };

        [Theory]
        [MemberData(nameof(RecordReminders))]
        public void N05_N08_AReminderTimeInARecordsFormIsScheduled(string job, string row, string name, string[] dates)
        {
            using var phone = AtHome();
            phone.Tap("NavigationStringBuildHealthRecord");
            phone.Tap(row);
            phone.Tap("button: ");
            // Three days ahead keeps the date fields in the future, in yyyy-MM-dd form.
            var day = DateTime.Today.AddDays(3).ToString("yyyy-MM-dd");
            phone.Type($"web field \"{name}\"", "Reminded " + job);
            foreach (var date in dates)
            {
                // Each date field gets the same day, so any alarm line can be checked against it.
                phone.Type($"web field \"{date}\"", day);
            }
            phone.Type("web field \"Reminder time\"", "08:30");

            phone.Tap("ButtonSave");
            // Saving schedules in the background, so this polls until an 08:30 alarm appears.
            phone.WaitUntil(() => phone.Do("alarms").Contains(" 08:30"));

            // Medicines have no date fields, so the expected text is just " 08:30"; the others
            // expect the day three days ahead before the time.
            Assert.Contains((dates.Length > 0 ? day : string.Empty) + " 08:30", phone.Screen);
            // The saved record is found by its name across every record kind, and Single requires
            // exactly one match.
            var record = phone.User().Records.Values.SelectMany(r => r).Single(r => r.ToJsonString().Contains("Reminded " + job));
            Assert.Equal("08:30", Assert.Single(phone.User().ReminderSettings).Str("times"));
            // Exactly one reminder setting is created, holding the form's time and linked to the
            // saved record's id.
            Assert.Equal(record.Str("id"), phone.User().ReminderSettings[0].Str("recordId"));
        }

        [Fact]
        public void ClearingTheReminderTimeInARecordsFormCancelsItsAlarm()
        {
            using var phone = new Phone();
            // The medicine is saved straight into the store with a reminder time, so opening the
            // app schedules it.
            var medicine = RecordTypes.Save(phone.Store, phone.User(), "medicines", new JsonObject { ["medicineName"] = "Aspirin", ["reminderTime"] = "08:30" });
            var reminder = DailyReminder();
            (reminder["dataType"], reminder["recordId"], reminder["times"]) = (10, medicine.Str("id"), "08:30");
            phone.User().ReminderSettings.Add(reminder);
            phone.GoHome();
            Assert.Contains(" 08:30", phone.Do("alarms"));
            phone.Tap("NavigationStringBuildHealthRecord");
            phone.Tap("NavigationStringMedicines");
            phone.Tap("Aspirin");

            // Sending type with the field's target and no text clears the reminder time.
            phone.Do($"type {phone.Find("web field \"Reminder time\"")}");
            phone.Tap("ButtonSave");
            phone.WaitUntil(() => phone.Do("alarms").Contains("(none)"));

            Assert.Contains("(none)", phone.Screen);
            // Clearing the time removes the stored reminder setting as well as the alarm.
            Assert.Empty(phone.User().ReminderSettings);
        }

        [Fact]
        public void N09_TappingATrackerReminderOpensTheTrackersEntry()
        {
            using var phone = AtHome(u => u.ReminderSettings.Add(DailyReminder()));
            phone.Do("fire 1");

            var screen = phone.Do("tap-notification 1");

            Assert.Contains("(TrackerEntryView)", screen);
        }

        [Fact]
        public void N10_TappingANudgeOpensTheFormItAsksFor()
        {
            using var phone = new Phone();
            var procedure = RecordTypes.Save(phone.Store, phone.User(), "procedures", new JsonObject { ["procedureName"] = "Knee scan" });
            phone.GoHome();
            // The nudge command names a record by its id, and the back end accepts it with status
            // 200.
            Assert.Contains("back end: 200", phone.Do("nudge 18 " + procedure.Str("id")));
            phone.Menu("NavigationStringMore");
            phone.TapItem("NavigationStringResetReminders");
            // Resetting the reminders schedules the nudge, so firing then raises its notification.
            phone.Do("answer StringSetReminders");
            phone.Do("fire 1");

            var screen = phone.Do("tap-notification 1");

            Assert.Contains("(AddProcedureView)", screen);
            // The form opens filled in for the nudged record, showing its name.
            Assert.Contains("Knee scan", screen);
        }

        [Fact]
        public void AReminderComesDueAtItsLocalTimeEastOfUtc()
        {
            // Weekly, on the day after tomorrow, from a start two weeks back: the next time is worked out on the phone.
            var reminder = DailyReminder();
            reminder["schedule"] = 2;
            // DayOfWeek counts from Sunday as 0, so this stores the weekday two days from today as
            // a string.
            reminder["weekDay"] = ((int)DateTime.Today.AddDays(2).DayOfWeek).ToString();
            // The start date two weeks back makes the phone count weekly steps forward to find the
            // next time.
            reminder["startDate"] = DateTime.Today.AddDays(-14).ToString("yyyy-MM-dd'T'00:00:00");
            // In a zone east of UTC, the alarm must still be at 19:00 local time, repeating every
            // seven days.
            using var phone = AtHome(u => u.ReminderSettings.Add(reminder), "Asia/Tokyo");

            Assert.Contains("19:00 every 7.00:00:00", phone.Do("alarms"));
        }

        [Fact]
        public void APausedOrEndedReminderIsNotScheduled()
        {
            var paused = DailyReminder("rs-paused");
            paused["pause"] = true;
            var ended = DailyReminder("rs-ended");
            ended["startDate"] = "2024-01-01T00:00:00";
            ended["endDate"] = "2024-02-01T00:00:00";
            // One reminder is paused and the other has a start and an end date, and neither gets
            // an alarm.
            using var phone = AtHome(u => { u.ReminderSettings.Add(paused); u.ReminderSettings.Add(ended); });

            Assert.Contains("(none)", phone.Do("alarms"));
        }
    }
}
