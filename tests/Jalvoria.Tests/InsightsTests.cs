/*
 * Checks the insights area end to end by driving the app through a Phone and checking both the
 * screen text and what the back end stored for the user. AddReading and AddRecord write readings
 * and records straight into the back end's store before a page is opened, so the charts, panels
 * and timeline have data to draw. Each test opens its own phone with using, so no stored data or
 * settings carry from one test to the next.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs I01-I09: insights, the My Health dashboard, its panels and the charts.</summary>
    public class InsightsTests
    {
        /// <summary>
        /// The id the test matches against healthPanelId in the user's panel settings to find the
        /// setting stored for the Sleep row.
        /// </summary>
        const string SleepPanelId = "17F4A75B-3E3A-4DCD-8740-B461053CDE6C";

        [Fact]
        public void I01_I03_I04_MyChartsLinkOpensTheDashboardAndHidingAPanelIsStored()
        {
            using var phone = Home.Open();

            var screen = phone.Do("link https://app.studyportal.example/studyapp/Pages/MyCharts.aspx");
            Assert.Contains("(DashboardView)", screen);
            // Find returns the first numbered line containing the text, so "button: " with nothing
            // after it taps the first button on the dashboard, which leads to the My Health menu.
            phone.Tap("button: ");
            Assert.Contains("(MyHealthMenuView)", phone.Screen);

            // Each tap on the row flips the stored value: the first tap stores "0", the second
            // stores "1" again.
            phone.Tap("row: Sleep");
            Assert.Equal("0", phone.User().PanelSettings.Single(s => s.Str("healthPanelId") == SleepPanelId).Str("value"));
            phone.Tap("row: Sleep");
            Assert.Equal("1", phone.User().PanelSettings.Single(s => s.Str("healthPanelId") == SleepPanelId).Str("value"));

            // Two backs are needed: the first leaves the menu for the dashboard, the second leaves
            // the dashboard for the insights home.
            phone.Do("back");
            screen = phone.Do("back");
            Assert.Contains("(InsightsHomeView)", screen);
            Assert.Contains("InsightsHomeViewConditionInsights", screen);
            Assert.Contains("InsightsHomeViewMyHealthInsights", screen);
        }

        /// <summary>
        /// Single throws unless exactly one tracker has this internalTitle; every reading is dated
        /// 2026-12-01 and takes its unit from the tracker.
        /// </summary>
        static void AddReading(Phone phone, string internalTitle, string value)
        {
            var tracker = phone.Store.List("trackers").Single(t => t.Str("internalTitle") == internalTitle);
            RoutesTrackers.AddReading(phone.User(), tracker.Str("id"), new DateTime(2026, 12, 1), value, tracker.Str("unit"), "user");
        }

        /// <summary>
        /// Returns the saved record so a caller can read back its id, as the conditions test does
        /// to link a symptom.
        /// </summary>
        static JsonObject AddRecord(Phone phone, string type, JsonObject record)
        {
            return RecordTypes.Save(phone.Store, phone.User(), type, record);
        }

        [Fact]
        public void I05_I07_EachChartLinkOpensItsPanelWithItsTrendDrawnFromTheReadings()
        {
            using var phone = Home.Open();
            foreach (var (tracker, value) in new[] { ("weight", "72.5"), ("steps", "8000"), ("nutrition", "2100"), ("sleep", "7.5"), ("period", "Heavy"), ("quality-of-life", "4"), ("blood-pressure", "120/80") })
            {
                AddReading(phone, tracker, value);
            }
            // A second weight reading on the same date gives the weight panel two entries, the
            // later one being 71.
            AddReading(phone, "weight", "71");

            // NutritionChart and CaloriesChart are both expected to show the same 2100 kcal
            // reading; chart names are used exactly as the links spell them.
            foreach (var (chart, latest) in new[] { ("WeightChart", "71 kg"), ("ActiviesChart", "8000 steps"), ("NutritionChart", "2100 kcal"), ("CaloriesChart", "2100 kcal"),
                                                   ("SleepChart", "7.5 hours"), ("PeriodChart", "Heavy"), ("QOLChart", "Latest: 4"), ("BloodPressureChart", "120/80 mmHg") })
            {
                phone.Do("link https://app.studyportal.example/studyapp/Pages/Charts/" + chart + ".aspx");
                Assert.Contains(latest, phone.WaitFor("web text"));
                Assert.Contains("(MyHealthTabbedView)", phone.Screen);
                // The Trends tab must show the same latest value as the first tab of the tabbed
                // view.
                phone.Tap("button: NavigationStringTrends");
                Assert.Contains(latest, phone.WaitFor("Trends.aspx\nweb text"));
                phone.Do("back");
            }
            phone.Do("link https://app.studyportal.example/studyapp/Pages/Charts/WeightChart.aspx");
            // Worked from the two weight readings: lowest 71, highest 72.5, average (72.5 + 71) /
            // 2 = 71.75, and the reading added last counts as latest.
            Assert.Contains("2 entries. Latest: 71 kg on 2026-12-01. Lowest 71, highest 72.5, average 71.75.", phone.WaitFor("web text"));
            Assert.Contains("web: https://app.portal.example/Pages/Charts/WeightChart.aspx\nweb text: 2 entries. Latest: 71 kg", phone.Tap("web link: See the chart"));
        }

        [Fact]
        public void I05_AnEmptyPanelWithTabsLogsItsFirstEntryThroughItsNoDataPage()
        {
            using var phone = Home.Open();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/Charts/WeightChart.aspx");
            // With no readings the weight panel shows its empty text and a link for logging the
            // first entry.
            Assert.Contains("No entries yet.", phone.WaitFor("web link: Log an entry"));

            phone.Tap("web link: Log an entry");
            phone.WaitFor("(NoDataView)");
            Assert.Contains("NoDataViewStringWeightPanelDescription1", phone.Screen);
            phone.Tap("button: ButtonUpdateWeightTracker");
            phone.WaitFor("web field");
            phone.Type("web field \"Reading kg\"", "70.5");
            phone.Tap("button: ButtonSave");
            // Saving runs on the app side, so the test waits until the reading reaches the store
            // before checking its value.
            phone.WaitUntil(() => phone.User().List(RoutesTrackers.Readings).Count == 1);
            Assert.Equal("70.5", Assert.Single(phone.User().List(RoutesTrackers.Readings)).Str("value"));
        }

        [Fact]
        public void I06_ASinglePanelShowsItsRecordsAndLogsFromThem()
        {
            using var phone = Home.Open();
            AddRecord(phone, "symptoms", new JsonObject { ["symptomName"] = "Headache", ["startDate"] = "2026-12-02T00:00:00" });
            phone.Do("link https://app.studyportal.example/studyapp/Pages/MyCharts.aspx");

            phone.WaitFor("web link: Symptoms");
            phone.Tap("web link: Symptoms");
            // A symptom is listed in the single panel as its start date followed by its name.
            Assert.Contains("2026-12-02 Headache", phone.WaitFor("web text"));
            Assert.Contains("(MyHealthView)", phone.Screen);
            phone.Tap("web link: Log symptoms");
            Assert.Contains("(TrackerEntryView)", phone.WaitFor("(TrackerEntryView)"));
        }

        [Fact]
        public void I06_AnEmptySinglePanelOpensItsAddFormThroughItsNoDataPage()
        {
            using var phone = Home.Open();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/MyCharts.aspx");
            phone.WaitFor("web link: Allergies");
            phone.Tap("web link: Allergies");

            phone.Tap("web link: Add");
            Assert.Contains("NoDataViewStringAllergiesPanelDescription1", phone.WaitFor("(NoDataView)"));
            phone.Tap("button: ButtonAddAllergy");
            Assert.Contains("web field \"Allergy name\"", phone.WaitFor("(AddAllergyView)"));
        }

        [Fact]
        public void I08_I02_TheTimelineAndAConditionsInsightsShowWhatIsStored()
        {
            using var phone = Home.Open();
            var condition = AddRecord(phone, "conditions", new JsonObject { ["conditionName"] = "Asthma", ["startDate"] = "2026-10-01T00:00:00", ["isOnGoing"] = true });
            AddRecord(phone, "symptoms", new JsonObject { ["symptomName"] = "Wheezing", ["startDate"] = "2026-10-02T00:00:00", ["userConditionId"] = condition.Str("id") });
            AddReading(phone, "weight", "72.5");

            phone.Menu("NavigationStringTimeline");
            var screen = phone.WaitFor("web text");
            Assert.Contains("2026-12-01 Weight 72.5 kg", screen);
            // The Wheezing symptom, dated a day after the Asthma condition, must come earlier in
            // the timeline text.
            Assert.True(screen.IndexOf("Wheezing") < screen.IndexOf("Asthma"), screen);

            phone.Do("link https://app.studyportal.example/studyapp/Pages/MyCharts.aspx");
            // Opening the dashboard and going back lands on the insights home, where the condition
            // insights entry is.
            phone.Do("back");
            phone.Tap("InsightsHomeViewConditionInsights");
            phone.Tap("Asthma");
            // The symptom shows under the condition because its userConditionId holds the
            // condition's id.
            Assert.Contains("Asthma Since 2026-10-01. Ongoing. Symptoms: Wheezing", phone.WaitFor("web text"));
        }
    }
}
