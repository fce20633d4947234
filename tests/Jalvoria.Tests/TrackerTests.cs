/*
 * Provides the Home helpers and the xUnit tests for trackers. The Home helpers open a phone
 * already past login and onboarding, navigate its footer and burger menu, look up the test
 * participant in the back-end store, and poll the screen until slow, web-backed pages settle. The
 * tests use them to add trackers from the catalogue, record readings through web entry forms, save
 * or discard drafts, edit history, set goals and reminders, attach photos, and filter the tracker
 * list. Elements are reached by number, often as an offset from a line found with Find, and
 * results are checked against both the screen and the user's stored readings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>A phone past the login, the consents and the welcome screen, on its home page.</summary>
    internal static class Home
    {
        /// <summary>
        /// The caller owns the returned phone and must dispose of it, as the tests do with using.
        /// </summary>
        public static Phone Open(IDictionary<string, string> environment = null)
        {
            var phone = new Phone(environment);
            phone.GoHome();
            return phone;
        }

        /// <summary>Goes home and opens the trackers from the footer's third slot.</summary>
        public static Phone Trackers(IDictionary<string, string> environment = null)
        {
            var phone = Open(environment);
            phone.Tap("button: NavigationStringTrackers");
            return phone;
        }

        /// <summary>Opens the burger menu (the footer's fourth slot) and taps its item.</summary>
        public static string Menu(this Phone phone, string item)
        {
            // Menu items exist only after the More tab is opened, so the tab tap must come first.
            phone.Tap("NavigationTabMore");
            return phone.TapItem(item);
        }

        /// <summary>
        /// Returns the back-end record of the default participant, or null if the store has no user
        /// with that name.
        /// </summary>
        public static ApiUser User(this Phone phone) => phone.Store.Users.Find(u => u.Username == "participant-4821");

        /// <summary>Looks at the screen again until it shows the text, as a person waits for it.</summary>
        public static string WaitFor(this Phone phone, string text)
        {
            phone.WaitUntil(() => phone.Screen.Contains(text));
            return phone.Screen;
        }

        /// <summary>
        /// Polls up to 60 times with a 500 ms pause and an empty command to refresh the screen,
        /// which is about 30 seconds at most. It returns silently on timeout, leaving the caller's
        /// next assertion to fail.
        /// </summary>
        public static void WaitUntil(this Phone phone, Func<bool> done)
        {
            for (int i = 0; i < 60 && !done(); i++)
            {
                Thread.Sleep(500);
                phone.Do(string.Empty);
            }
        }
    }

    /// <summary>Jobs T01-T15: the trackers.</summary>
    public class TrackerTests
    {
        [Fact]
        public void T04_T06_AddATrackerFromTheCatalogueShowsItAsATile()
        {
            using var phone = Home.Trackers();

            // A new participant has no active trackers, so the tracker page opens on its empty
            // view.
            Assert.Contains("(NoDataView)", phone.Screen);
            phone.Tap("button: ButtonAddTracker");
            // Each category row shows how many of its trackers are active out of how many it
            // holds; here it is 0 of 5 before any is added.
            Assert.Contains("Body measurements | 0/5", phone.Screen);
            phone.Tap("Body measurements");
            phone.Tap("row: Weight");
            var screen = phone.Do("back");

            Assert.Contains("Body measurements | 1/5", screen);
            Assert.Contains(" | StringAppsAndDevices | StringAppsAndDevicesDescription", screen);
            // Adding Weight stores its tracker id in the user's ActiveTrackers list on the back
            // end.
            Assert.Contains("608b30ec-e137-431f-8280-b9afd0ba0444", phone.User().ActiveTrackers);
            screen = phone.Do("back");
            Assert.Contains("(TrackerView)", screen);
            // The new tile shows StringNoData because no reading has been recorded yet.
            Assert.Contains("Weight | StringNoData", screen);
        }

        [Fact]
        public void T04_ATrackerAddedFromASubCategoryCountsInItsMenu()
        {
            using var phone = Home.Trackers();
            phone.Tap("button: ButtonAddTracker");

            // A category that has sub-categories opens their menu instead of a tracker list.
            Assert.Contains("(TrackerSubCategoryMenuView)", phone.Tap("Life stages"));
            phone.Tap("Women's health");
            phone.Tap("row: Period");

            Assert.Contains("Women's health | 1/1", phone.Do("back"));
        }

        /// <summary>Adds a tracker from the catalogue (from the empty tracker page) and opens its tile's entry form.</summary>
        static string OpenEntry(Phone phone, string category, string tracker)
        {
            phone.Tap("button: ButtonAddTracker");
            phone.Tap(category);
            phone.Tap("row: " + tracker);
            // Two backs return from the category list to the catalogue and then to the tracker
            // page, where the new tile is.
            phone.Do("back");
            phone.Do("back");
            phone.Tap("tap: " + tracker);
            // The entry form is a web page that loads after the tap, so the helper waits for its
            // first field.
            return phone.WaitFor("web field");
        }

        /// <summary>Records a weight of 72.5 kg and opens the Weight tile's menu.</summary>
        static void RecordAWeightAndOpenItsMenu(Phone phone)
        {
            OpenEntry(phone, "Body measurements", "Weight");
            phone.Type("web field \"Reading kg\"", "72.5");
            phone.Tap("button: ButtonSave");
            phone.WaitFor("(TrackerView)");
            phone.Tap("tap: Weight");
            // The element just after the StringNew button opens the tile's menu.
            phone.Do("tap " + (phone.Find("button: StringNew") + 1));
        }

        /// <summary>
        /// Reads the user's stored tracker readings fresh from the back end on each call.
        /// </summary>
        static List<JsonObject> Readings(Phone phone) => phone.User().List(RoutesTrackers.Readings);

        [Fact]
        public void T07_T01_RecordAnEntryAfterTheFormAsksForTheReadingAndItsTileShowsIt()
        {
            using var phone = Home.Trackers();
            // Seeds an earlier 70 kg reading, so the store holds two readings after the save
            // below.
            RoutesTrackers.AddReading(phone.User(), "608b30ec-e137-431f-8280-b9afd0ba0444", new DateTime(2026, 1, 5), "70", "kg", "user");
            OpenEntry(phone, "Body measurements", "Weight");

            var screen = phone.Tap("button: ButtonSave");
            Assert.Contains("Reading kg is required.", screen);
            Assert.Contains("StringFormErrorMessage", screen);
            // Dismisses the form-error alert before the missing reading is filled in.
            phone.Do("answer 1");
            phone.Type("web field \"Reading kg\"", "72.5");
            phone.Do($"date {phone.Find("web field \"Date\"")} 2026-12-17");
            phone.Tap("button: ButtonSave");

            Assert.Contains("tap: Weight | 72.5 | 72.5 | 72.5 | kg | 72.5 | 17 Dec 26 (", phone.WaitFor("(TrackerView)"));
            // Single with a value filter picks the new reading among the two stored.
            var reading = Readings(phone).Single(r => r.Str("value") == "72.5");
            Assert.Equal(("72.5", "kg", "2026-12-17"), (reading.Str("value"), reading.Str("unit"), reading.Str("recordDate").Substring(0, 10)));
        }

        [Fact]
        public void T07_T08_AMultiStepEntrySavedAsADraftThenFinishedOrDiscarded()
        {
            using var phone = Home.Trackers();
            OpenEntry(phone, "Activity", "Exercise session");
            Assert.Contains("step 1 of 3", phone.Screen);
            // The control two elements after ButtonSaveDraft moves the form to its next step.
            string Next() => phone.Do("tap " + (phone.Find("button: ButtonSaveDraft") + 2));
            Next();
            // The first Next moves to step 2. The second is refused because the reading is still
            // empty, so the page stays on step 2 and shows the form error.
            Assert.Contains("step 2 of 3", Next());
            Assert.Contains("StringFormErrorMessage", phone.Screen);
            phone.Do("answer 1");
            phone.Type("web field \"Reading minutes\"", "45");
            phone.Tap("button: ButtonSaveDraft");
            phone.Do("answer 1");

            Assert.Contains("tap: Exercise session | StringInProgress", phone.WaitFor("(TrackerView)"));
            // The draft is stored with the step it was left on, so reopening it resumes at step 2.
            Assert.Equal((true, 2), (Readings(phone)[0].Bool("draft"), Readings(phone)[0].Int("step")));
            phone.Tap("tap: Exercise session");
            Assert.Contains("web field \"Reading minutes\": 45", phone.WaitFor("step 2 of 3"));
            Next();
            phone.Type("web field \"Notes\"", "Brisk walk");
            phone.Tap("button: ButtonFinish");
            Assert.Contains("tap: Exercise session | 45", phone.WaitFor("(TrackerView)"));
            Assert.Equal(("45", "Brisk walk", false), (Readings(phone)[0].Str("value"), Readings(phone)[0].Str("notes"), Readings(phone)[0].Bool("draft")));

            phone.Tap("tap: Exercise session");
            phone.WaitFor("step 1 of 3");
            Next();
            phone.Tap("button: ButtonSaveDraft");
            phone.Do("answer 1");
            phone.WaitFor("(TrackerView)");
            phone.Tap("tap: Exercise session");
            // The finished entry and the new draft make two readings.
            Assert.Equal(2, Readings(phone).Count);
            // The control just before ButtonSaveDraft discards the draft, and "answer 1" confirms
            // the discard.
            phone.Do("tap " + (phone.Find("button: ButtonSaveDraft") - 1));
            phone.Do("answer 1");
            Assert.Contains("step 1 of 3", phone.WaitFor("button: StringNew"));
            // After the discard no stored reading is a draft, so only the finished entry is left.
            Assert.DoesNotContain(Readings(phone), r => r.Bool("draft"));
        }

        [Fact]
        public void T11_EditAndDeleteAPastEntryFromTheHistory()
        {
            using var phone = Home.Trackers();
            RecordAWeightAndOpenItsMenu(phone);
            phone.Tap("StringHistory");

            // History links show the date in yyyy-MM-dd form followed by the value and unit.
            phone.Tap("web link: " + DateTime.Today.ToString("yyyy-MM-dd") + " 72.5 kg");
            phone.Type("web field \"Reading kg\"", "71");
            phone.Tap("button: ButtonSave");
            Assert.Contains("web link: " + DateTime.Today.ToString("yyyy-MM-dd") + " 71 kg", phone.WaitFor("web link"));
            // Editing updates the existing reading in place: one reading remains, now with the
            // value 71.
            Assert.Equal("71", Assert.Single(Readings(phone)).Str("value"));

            phone.Tap("web link: ");
            phone.Do("tap " + (phone.Find("button: ButtonCancel") - 1));
            phone.Do("answer 1");
            // The deletion reaches the store asynchronously, so the test polls before asserting
            // that no readings remain.
            phone.WaitUntil(() => Readings(phone).Count == 0);
            Assert.Empty(Readings(phone));
        }

        [Fact]
        public void T05_SearchTheCatalogueAndAddAFoundTracker()
        {
            using var phone = Home.Trackers();
            phone.Tap("button: ButtonAddTracker");

            // A tracker that a device feeds is found and added as a tracker too.
            var screen = phone.Type("search \"Search\"", "heart");
            Assert.Contains("row: Average heart rate", screen);
            // The search filters the catalogue rows, so Weight is hidden for "heart".
            Assert.DoesNotContain("row: Weight", screen);
            phone.Tap("row: Average heart rate");
            Assert.Contains("d82991de-3fb6-48e1-931c-86178368a660", phone.User().ActiveTrackers);
        }

        [Fact]
        public void T12_T13_SetAGoalAndSeeTheReadingsOnTheChart()
        {
            using var phone = Home.Trackers();
            RecordAWeightAndOpenItsMenu(phone);

            phone.Tap("StringGoals");
            // Saving a goal without a target is refused by the web form's own validation.
            Assert.Contains("The target is required.", phone.Tap("web button: Save goal"));
            phone.Type("web field \"Target\"", "70");
            Assert.Contains("Goal: 70 kg", phone.Tap("web button: Save goal"));
            Assert.Equal("70", Assert.Single(phone.User().List("trackergoals")).Str("target"));
            phone.Do("back");
            var screen = phone.Tap("StringCharts");
            // With a single 72.5 kg reading, both the lowest and the highest value on the chart
            // are 72.5.
            Assert.Contains("Lowest 72.5 highest 72.5 kg", screen);
        }

        [Fact]
        public void T14_SetAReminderForATracker()
        {
            using var phone = Home.Trackers();
            OpenEntry(phone, "Body measurements", "Weight");
            phone.Do("tap " + (phone.Find("button: StringNew") + 1));
            phone.Tap("StringReminder |");
            phone.Do("toggle " + phone.Find("switch: off"));
            // Setting the first time to 23:59 makes the next added time wrap to 00:00.
            phone.Do($"date {phone.Find("time: ")} 23:59");
            Assert.Contains("time: 00:00", phone.Tap("button: StringAddReminderTime"));
            phone.Do($"date {phone.Find("date: ")} 2026-12-20");
            phone.Tap("button: ButtonSave");

            phone.WaitUntil(() => phone.User().ReminderSettings.Count > 0);
            var setting = Assert.Single(phone.User().ReminderSettings);
            // The stored reminder points at the Weight tracker's id, uses schedule 1 and is not
            // paused.
            Assert.Equal(("608b30ec-e137-431f-8280-b9afd0ba0444", 1, false), (setting.Str("recordId"), setting.Int("schedule"), setting.Bool("pause")));
            Assert.StartsWith("2026-12-20", setting.Str("startDate"));
            Assert.Contains("(TrackerEntryView)", phone.Screen);
        }

        [Fact]
        public void T15_T11_AddTheAllergyToRateWhileLoggingThenReopenTheRatingFromTheHistory()
        {
            using var phone = Home.Trackers();
            OpenEntry(phone, "Health record", "Allergy severity");

            // The form's "Add new" link opens the native add-allergy page, and saving returns to
            // the same entry form with Peanuts listed.
            Assert.Contains("(AddAllergyView)", phone.Tap("web link: Add new"));
            phone.Type("web field \"Allergy name\"", "Peanuts");
            phone.Tap("ButtonSave");
            var screen = phone.WaitFor("Peanuts");
            Assert.Contains("(TrackerEntryView)", screen);
            phone.Do($"pick {phone.Find("web choice \"allergy\"")} 1");
            phone.Do($"pick {phone.Find("web choice \"Severity\"")} 3");
            phone.Tap("button: ButtonSave");

            phone.WaitFor("(TrackerView)");
            var allergy = Assert.Single(phone.User().List("allergies"));
            var reading = Assert.Single(Readings(phone));
            // The reading's recordId is the new allergy's id and its value is the severity option
            // picked, 3.
            Assert.Equal((allergy.Str("id"), "3"), (reading.Str("recordId"), reading.Str("value")));
            phone.Tap("tap: Allergy severity");
            phone.Do("tap " + (phone.Find("button: StringNew") + 1));
            phone.Tap("StringHistory");
            phone.Tap("web link: " + DateTime.Today.ToString("yyyy-MM-dd") + " 3");
            Assert.Contains("web choice \"allergy\": Peanuts", phone.WaitFor("web choice"));
        }

        [Fact]
        public void T09_T10_AttachAPhotoToAnEntryAndRemoveIt()
        {
            var media = Directory.CreateTempSubdirectory("jalvoria-media").FullName;
            // Writes a small file into the media directory that the phone reads as its gallery
            // through JALVORIA_MEDIA_DIR.
            File.WriteAllBytes(Path.Combine(media, "scale.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            using var phone = Home.Trackers(new Dictionary<string, string> { ["JALVORIA_MEDIA_DIR"] = media });
            OpenEntry(phone, "Body measurements", "Weight");
            phone.Type("web field \"Reading kg\"", "72.5");

            AddPhoto(phone, "(TrackerEntryView)");
            // The store holds exactly one file, with the same bytes as the gallery file.
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 }, Assert.Single(phone.Store.Files.Values));
            phone.Tap("button: ButtonSave");
            phone.WaitFor("(TrackerView)");

            // The saved entry, opened from History (a modal above the entry page), loses its photo and gets another.
            phone.Tap("tap: Weight");
            phone.Do("tap " + (phone.Find("button: StringNew") + 1));
            phone.Tap("StringHistory");
            phone.Tap("web link: " + DateTime.Today.ToString("yyyy-MM-dd") + " 72.5 kg");
            Assert.Contains("(DeleteTrackerImageView)", phone.Tap("web link: Photo"));
            // The control just before ButtonCancel deletes the photo, which also removes the file
            // from the store.
            phone.Do("tap " + (phone.Find("button: ButtonCancel") - 1));
            Assert.DoesNotContain("web link: Photo", phone.WaitFor("(TrackerHistoryView)"));
            Assert.Empty(phone.Store.Files);
            AddPhoto(phone, "(TrackerHistoryView)");
        }

        /// <summary>Adds the gallery's photo from the entry form open in the view given; the form shows it.</summary>
        static void AddPhoto(Phone phone, string view)
        {
            Assert.Contains("(UploadTrackerImageView)", phone.Tap("web link: Add a photo"));
            phone.Tap("StringChooseAPhoto");
            // Finds the screen line that offers StringGallery and takes its answer number from the
            // text before the first colon; "answer 2: StringGallery" gives "2".
            phone.Do("answer " + phone.Screen.Split('\n').First(l => l.Contains("StringGallery")).Split(':')[0].Replace("answer", "").Trim());
            // The picker returns after a delay, so the test pauses and then refreshes the screen
            // before saving.
            Thread.Sleep(1000);
            phone.Do(string.Empty);
            phone.Tap("button: ButtonSave");
            Assert.Contains("web link: Photo", phone.WaitFor(view));
        }

        [Fact]
        public void T02_T03_SearchAndFilterMyTrackersAndSwitchToWideTiles()
        {
            using var phone = Home.Trackers();
            phone.Tap("button: ButtonAddTracker");
            phone.Tap("Body measurements");
            phone.Tap("row: Weight");
            phone.Do("back");
            phone.Tap("Wellbeing");
            phone.Tap("row: Sleep");
            phone.Do("back");
            phone.Do("back");
            Assert.Contains("tap: Weight", phone.Screen);

            var screen = phone.Type("search \"StringSearchMyTrackers\"", "wei");
            Assert.Contains("tap: Weight", screen);
            // Splitting on "tap: " gives one more part than the number of tiles, so a length of 2
            // means exactly one tile matched.
            Assert.Equal(1, screen.Split("tap: ").Length - 1);
            screen = phone.Type("search \"StringSearchMyTrackers\"", "zzz");
            Assert.Contains("No Result Found", screen);
            // The search is cleared so that the filter below starts from the full list.
            phone.Type("search \"StringSearchMyTrackers\"", "");

            // The element just after the search field opens the panel that holds the wide-view
            // switch and the category filters.
            phone.Do("tap " + (phone.Find("search \"StringSearchMyTrackers\"") + 1));
            phone.Tap("tap: StringWideView");
            phone.Tap("tap: Body measurements");
            screen = phone.Tap("button: ButtonApply");
            // With only Body measurements ticked, the Weight tile is filtered out.
            Assert.DoesNotContain("tap: Weight", screen);

            phone.Do("tap " + (phone.Find("search \"StringSearchMyTrackers\"") + 1));
            // Reopening the panel shows the wide-view switch, element 7, still on, so the choice
            // persists.
            Assert.Contains("StringWideView\n[7] switch: on", phone.Screen);
        }
    }
}
