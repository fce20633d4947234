/*
 * Tests lab tests through the Build health record menu, starting either from an empty list or with
 * total cholesterol already tracked. AddResult writes results straight into the back end's store,
 * while the remaining steps go through the app's pages and are checked against the stored labtests
 * list.
 */
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs L01-L07: the lab tests.</summary>
    public class LabTestTests
    {
        /// <summary>
        /// A lab test id passed in is added to the user's enabled list before the lab results page
        /// is opened, so the page is drawn with it already tracked.
        /// </summary>
        static Phone OpenLabResults(string tracked = null)
        {
            var phone = Home.Open();
            if (tracked != null)
            {
                phone.User().EnabledLabTests.Add(tracked);
            }
            phone.Tap("button: NavigationStringBuildHealthRecord");
            phone.Tap("row: NavigationStringLabResults");
            return phone;
        }

        [Fact]
        public void L02_L03_AddALabTestFromACategoryThenRemoveIt()
        {
            using var phone = OpenLabResults();
            Assert.Contains("ButtonAddLabTest", phone.Screen);

            phone.Tap("button: ButtonAddLabTest");
            phone.Tap("| Lipids");
            // Tapping TC under Lipids switches lab-cholesterol on; the same tap later switches it
            // off.
            phone.Tap("| TC |");
            Assert.Contains("lab-cholesterol", phone.User().EnabledLabTests);
            phone.Do("back");
            var screen = phone.Do("back");
            Assert.Contains("(LabTestView)", screen);

            // Find matches the first numbered line containing "button: ", which here is the add
            // button on the lab tests page.
            phone.Do("tap " + phone.Find("button: "));
            phone.Tap("| Lipids");
            phone.Tap("| TC |");
            Assert.DoesNotContain("lab-cholesterol", phone.User().EnabledLabTests);
        }

        [Fact]
        public void L02_SearchTheCatalogueFindsTestsByName()
        {
            using var phone = OpenLabResults();
            phone.Tap("button: ButtonAddLabTest");

            var screen = phone.Type("search \"Search\"", "LDL");

            Assert.Contains("LDL", screen);
            // The search keeps only matching tests, so TC is no longer listed.
            Assert.DoesNotContain("| TC", screen);
        }

        /// <summary>My lab results with total cholesterol tracked (as L03 switches it on).</summary>
        static Phone OpenLabResultsTracking()
        {
            var phone = OpenLabResults("lab-cholesterol");
            // Waiting for the Record TC link makes sure the tracked test has been drawn before a
            // test goes on.
            phone.WaitFor("web link: Record TC");
            return phone;
        }

        static void AddResult(Phone phone, string date, double value)
        {
            // The value is stored as a number, while the page and the test's checks read it back
            // as text.
            RecordTypes.Save(phone.Store, phone.User(), "labtests", new JsonObject { ["labTestId"] = "lab-cholesterol", ["recordDate"] = date, ["value"] = value });
        }

        [Fact]
        public void L01_L04_ARecordedResultIsStoredAndShownInMyLabResults()
        {
            using var phone = OpenLabResultsTracking();
            Assert.Contains("Total cholesterol: no results yet", phone.Screen);

            phone.Tap("web link: Record TC");
            phone.WaitFor("web field \"Result (mmol/L)\"");
            phone.Tap("button: ButtonSave");
            // An empty result is refused and nothing is written to labtests.
            Assert.Contains("Result is required.", phone.WaitFor("Result is required."));
            Assert.Empty(phone.User().List("labtests"));

            phone.Type("web field \"Result (mmol/L)\"", "5.6");
            // The date command takes the field's screen number and the date to set.
            phone.Do($"date {phone.Find("web field \"Date\"")} 2026-12-01");
            phone.Tap("button: ButtonSave");

            Assert.Contains("Total cholesterol: 5.6 mmol/L on 2026-12-01", phone.WaitFor("5.6 mmol/L"));
            Assert.Equal("5.6", phone.User().List("labtests").Single(r => r.Str("labTestId") == "lab-cholesterol").Str("value"));
        }

        [Fact]
        public void L06_L05_EditAndDeleteAPastResultThenTheChartDrawsWhatIsLeft()
        {
            using var phone = OpenLabResultsTracking();
            AddResult(phone, "2026-11-01T00:00:00", 5.6);
            AddResult(phone, "2026-12-01T00:00:00", 4.8);
            phone.Tap("web link: Record TC");
            // Taps the control on the line just after the StringNew button.
            phone.Do("tap " + (phone.Find("button: StringNew") + 1));

            phone.Tap("StringHistory");
            phone.WaitFor("web link: 2026-11-01 5.6 mmol/L");
            phone.Tap("web link: 2026-11-01");
            phone.WaitFor("web field \"Result (mmol/L)\": 5.6");
            phone.Type("web field \"Result (mmol/L)\"", "5.9");
            phone.Tap("button: ButtonSave");
            Assert.DoesNotContain("web field", phone.WaitFor("web link: 2026-11-01 5.9 mmol/L"));
            // Editing changes only the value: the record keeps its November date.
            Assert.Equal(11, phone.User().List("labtests").Single(r => r.Str("value") == "5.9").Date("recordDate")?.Month);

            phone.Tap("web link: 2026-12-01");
            phone.WaitFor("web field");
            // Taps the control just after the Jalvoria label; the 4.8 result is gone from the
            // history and from the store.
            phone.Do("tap " + (phone.Find("label: Jalvoria") + 1));
            Assert.DoesNotContain("4.8 mmol/L", phone.WaitFor("web link: 2026-11-01 5.9 mmol/L"));
            Assert.DoesNotContain(phone.User().List("labtests"), r => r.Str("value") == "4.8");

            phone.Do("back");
            phone.Tap("StringCharts");
            // Only the edited November result is left, so the chart has one entry.
            Assert.Contains("1 entries. Latest: 5.9 mmol/L on 2026-11-01.", phone.WaitFor("web text"));
        }
    }
}
