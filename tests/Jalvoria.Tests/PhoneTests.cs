/*
 * These tests check the app's phone-side entry points by sending text commands to a Phone and
 * asserting on the screen text each command returns, or on the store behind it. The entry points
 * are resume, app links, push messages, hub registration, reminder alarms, reboot, notification
 * taps, gallery upload, first-start permission, the carer-mode timeout and back navigation. Most
 * tests start from ReminderTests.AtHome, a logged-in phone on its home page; the rest build a
 * fresh Phone. The document-form helper passes a gallery folder in through the Phone's environment
 * dictionary, and every phone is disposed by a using declaration.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs O01-O14: the Android part's entries, driven by the launcher's phone commands.</summary>
    public class PhoneTests
    {
        [Fact]
        public void O01_LaunchingAgainFromTheHomeScreenBringsBackTheSamePage()
        {
            using var phone = new Phone();
            phone.Type("StudyIDPlaceholder", "JALV-STUDY-01");
            // Leaving from the login page with a study ID typed means the resume below can only
            // show that ID if the page was kept, not rebuilt.
            phone.Do("back");

            var screen = phone.Do("resume");

            Assert.Contains("(TokenLoginView)", screen);
            Assert.Contains("\"StudyIDPlaceholder\": JALV-STUDY-01", screen);
        }

        [Fact]
        public void O02_AnAppLinkOpensItsPage()
        {
            using var phone = ReminderTests.AtHome();

            // The link's last path segment is a member's username, so the profile opens as a modal
            // whose web text carries that member's display name.
            var screen = phone.Do("link https://app.studyportal.example/studyapp/profile/alex.morgan");

            Assert.Contains("(MyProfileView) (modal)", screen);
            Assert.Contains("web text: Alex Morgan", screen);
        }

        [Fact]
        public void O03_APushMessageIsShown()
        {
            using var phone = ReminderTests.AtHome();

            // The push argument is pipe-separated: the shown text comes first and a broadcast
            // message ID comes last; O08 reads that ID back from the store.
            phone.Do("push Time for your weekly check-in|0||bm-1");

            Assert.Contains("Time for your weekly check-in", phone.Do("notifications"));
        }

        [Fact]
        public void O04_ANewTokenIsRegisteredWithTheHub()
        {
            using var phone = new Phone();

            // No login has happened, so a hub line ending in these tags shows that the device
            // token was registered on its own at start.
            Assert.Contains(": default, installed", phone.Do("hub"));
        }

        [Fact]
        public void O05_LoggingInRegistersTheUsersTags()
        {
            using var phone = ReminderTests.AtHome();

            // Each hub line is a label, ": ", then comma-separated tags; Single throws unless
            // exactly one line mentions userloggedin, and Split with a count of 2 keeps any later
            // colons inside the tag part.
            var tags = phone.Do("hub").Split('\n').Single(l => l.Contains("userloggedin")).Split(": ", 2)[1].Split(", ");

            Assert.Contains("participant-4821", tags);
            Assert.Contains("android", tags);
        }

        [Fact]
        public void O06_AReminderComingDueIsShown()
        {
            // The reminder is seeded before GoHome, so the app schedules it while opening, and
            // firing then makes it come due.
            using var phone = ReminderTests.AtHome(u => u.ReminderSettings.Add(ReminderTests.DailyReminder()));

            phone.Do("fire 1");

            Assert.Contains("Time to update How am I doing.", phone.Do("notifications"));
        }

        [Fact]
        public void O07_AfterARebootTheRemindersAreScheduledAgain()
        {
            using var phone = ReminderTests.AtHome(u => u.ReminderSettings.Add(ReminderTests.DailyReminder()));
            // The stored time is changed only after opening scheduled 19:00, so an 08:00 alarm
            // after the boot can only come from rescheduling what the back end now holds.
            phone.User().ReminderSettings[0]["times"] = "08:00:00";

            // The restart clears the phone's alarms and the boot receiver runs before the app is opened.
            Assert.Contains("(no page)", phone.Do("boot"));
            // The boot receiver schedules in the background, so this polls the alarms command; the
            // asserts below expect phone.Screen to hold that last alarms output.
            phone.WaitUntil(() => phone.Do("alarms").Contains("08:00 every 1.00:00:00"));

            Assert.Contains("08:00 every 1.00:00:00", phone.Screen);
            Assert.DoesNotContain("19:00", phone.Screen);
            // Resuming after the boot lands on the home feed, so the login survived the restart.
            Assert.Contains("(TodayFeedView)", phone.Do("resume"));
        }

        [Fact]
        public void O08_TappingAPushOpensTheAppAndCountsTheTap()
        {
            using var phone = ReminderTests.AtHome();
            // Leaving the home page first means the notification tap has to navigate back to the
            // feed itself.
            phone.Tap("NavigationStringBuildHealthRecord");
            phone.Do("push Your results are in|0||bm-7");

            var screen = phone.Do("tap-notification 1");

            Assert.Contains("(TodayFeedView)", screen);
            // The tap is counted as a stats entry carrying the push's broadcast ID.
            Assert.Contains(phone.Store.NotificationStats, s => s.Str("broadcastMessageId") == "bm-7");
        }

        /// <summary>The documents' add form, on a phone whose gallery folder holds the files given (name, text).</summary>
        static Phone OpenDocumentForm(string gallery)
        {
            // The gallery folder is handed to the phone as the JALVORIA_MEDIA_DIR environment
            // entry, so the picker reads only the files the test wrote there.
            var phone = new Phone(new Dictionary<string, string> { ["JALVORIA_MEDIA_DIR"] = gallery });
            phone.GoHome();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/HealthRecord/FileVault.aspx");
            phone.Tap("button: ");
            phone.Type("web field \"Title\"", "Scan");
            return phone;
        }

        [Fact]
        public void O11_H50_AFilePickedFromTheGalleryIsUploadedWithTheForm()
        {
            var gallery = Directory.CreateTempSubdirectory("jalvoria-gallery").FullName;
            File.WriteAllText(Path.Combine(gallery, "letter.pdf"), "dear patient");
            using var phone = OpenDocumentForm(gallery);

            // Tapping the file field picks from the gallery; the folder holds one file, so its
            // name must show on the returned screen.
            Assert.Contains("letter.pdf", phone.Tap("web file \"File\""));
            var screen = phone.Tap("ButtonSave");

            Assert.Contains("(FileVaultListView)", screen);
            var stored = Assert.Single(phone.User().List("filevault"));
            Assert.Equal("letter.pdf", stored.Str("fileName"));
            // The last path segment of the stored fileUrl is the key into the store's Files, and
            // those bytes decoded as UTF-8 must equal the text written to the gallery file.
            Assert.Equal("dear patient", Encoding.UTF8.GetString(phone.Store.Files[stored.Str("fileUrl").Split('/').Last()]));
            Directory.Delete(gallery, true);
        }

        [Fact]
        public void O13_AtTheFirstStartTheNotificationPermissionIsAskedAndGranted()
        {
            using var phone = new Phone();

            // A fresh phone that was never answered a prompt still shows the push, so the
            // permission was granted at first start.
            phone.Do("push Welcome to the study|0||bm-2");

            Assert.Contains("Welcome to the study", phone.Do("notifications"));
        }

        [Fact]
        public void O14_BackAfterHalfAnHourAwayInASubAccountTheCarerModeReminderIsShown()
        {
            using var phone = CareTests.WithASubAccount();
            phone.Tap("StringSwitchAccount");
            // Answering yes confirms the switch into the sub-account, which starts the away timer
            // that the carer-mode check uses.
            phone.Do("answer StringYes");

            // Sleeping 29 stays under the half hour in the test's name, and the 31 that follows
            // goes past it, so only the second resume shows carer mode.
            phone.Do("sleep 29");
            Assert.DoesNotContain("(CarerModeView)", phone.Do("resume"));
            phone.Do("sleep 31");
            Assert.Contains("(CarerModeView) (modal)", phone.Do("resume"));
        }

        [Fact]
        public void O09_BackOnARootPageGoesHome()
        {
            using var phone = ReminderTests.AtHome();
            phone.Tap("NavigationStringBuildHealthRecord");

            // The health record page is a root page, so back returns to the home feed instead of
            // leaving the app.
            Assert.Contains("(TodayFeedView)", phone.Do("back"));
        }
    }
}
