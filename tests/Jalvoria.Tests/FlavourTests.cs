/*
 * Opens view models directly with the phone's open command, which reaches pages the default start
 * and menus don't lead to. The tests then check the screen text and the stored settings or user
 * data. Open logs in through GoHome, runs an optional setup on the phone and only then opens the
 * view model, so seeded records are in place when the page first draws. The walkthrough test
 * builds its own phone without GoHome, because that page comes before login.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs only the partner flavour (AppType 1, TORMETO) reaches: each opened with the launcher's
    /// `open XViewModel`, as that flavour's start or menu does.</summary>
    public class FlavourTests
    {
        /// <summary>Logs in as the seeded participant, reaches home and opens the view model.</summary>
        static Phone Open(string viewModel, System.Action<Phone> before = null)
        {
            var phone = new Phone();
            phone.GoHome();
            // Runs after login but before the page opens, so the view reads the seeded data on its
            // first load.
            before?.Invoke(phone);
            phone.Do("open " + viewModel);
            return phone;
        }

        [Fact]
        public void S02_ClosingTheWalkthroughStoresTheFlagAndOpensTheLogin()
        {
            // The walkthrough runs before the first login, so this phone is not logged in.
            using var phone = new Phone();
            // open returns the new screen, whose text names the view in parentheses.
            Assert.Contains("(WalkthroughView)", phone.Do("open WalkthroughViewModel"));

            var screen = phone.Tap("ButtonClose");

            Assert.Contains("(TokenLoginView)", screen);
            // The flag is checked as the JSON string "true" in the settings file, not as a
            // boolean.
            Assert.Contains("\"walk_through_screens_is_closed\": \"true\"", File.ReadAllText(phone.SettingsFile));
        }

        [Fact]
        public void P14_TheDowngradeWizardKeepsTheChosenRecordsAndMovesToTheFreePlan()
        {
            using var phone = Open("SubscriptionDowngradeViewModel", p =>
            {
                // A condition for the wizard to offer for keeping, and a paid plan so there is
                // something to downgrade from.
                p.User().List("conditions").Add(new JsonObject { ["id"] = "cond-flavour", ["conditionName"] = "Migraine" });
                p.User().PlanId = "premium";
            });

            // The wizard's first step lists the user's records, here the seeded condition.
            Assert.Contains("Migraine", phone.Tap("ButtonDowngradeMyFeatures"));
            // Taps the last button on screen: it takes the last line containing "] button:" and
            // keeps what follows ": ", so a line "[7] button: X" taps "X".
            var screen = phone.Tap(phone.Screen.Split('\n').Last(l => l.Contains("] button:")).Split(": ")[1]);

            Assert.Contains("StringDone", screen);
            // After the downgrade the user's plan id must equal that of the first plan in the
            // store's list.
            Assert.Equal(phone.Store.Plans.First().Str("id"), phone.User().PlanId);
        }

        [Fact]
        public void A06_PoweredByShowsTheCorporatePage()
        {
            using var phone = Open("PoweredByViewModel");

            Assert.Contains("(PoweredByView)", phone.Screen);
            Assert.Contains("web text: Powered by Jalvoria", phone.Screen);
        }

        [Fact]
        public void A08_TheAboutUsHubListsNoEntriesInThisFlavour()
        {
            // Its entries are made for the TORMETO app identifier alone: here the hub opens with an empty list.
            using var phone = Open("AboutUsMenuViewModel");

            Assert.Contains("(AboutUsMenuView)", phone.Screen);
            // No row lines at all confirms the hub's list is empty.
            Assert.DoesNotContain("row:", phone.Screen);
            Assert.DoesNotContain("TORMETONavigation", phone.Screen);
        }

        [Fact]
        public void A09_TheTormetoHomeMenuTileOpensTheAppointments()
        {
            using var phone = Open("TORMETOHomeMenuViewModel");
            Assert.Contains("(TORMETOHomeMenuView)", phone.Screen);

            // The tile's control is numbered one after its label line, hence the + 1.
            var screen = phone.Do("tap " + (phone.Find("NavigationStringAppointments") + 1));

            // The first screen line names the view that opened.
            Assert.Contains("Appointment", screen.Split('\n')[0]);
        }

        [Fact]
        public void D08_TheLoaderPageAfterSwitchingUserGoesHome()
        {
            using var phone = Open("WelcomeStarterViewModel");

            Assert.Contains("(TodayFeedView)", phone.Screen);
            // Lands on the Today feed, with the switched-user flag stored as the string "false".
            Assert.Contains("\"id_is_User_switched\": \"false\"", File.ReadAllText(phone.SettingsFile));
        }

        [Fact]
        public void D10_TheLegacyCardAndTileDashboardsOpenTheHealthRecord()
        {
            using var phone = Open("DashboardCardsViewModel");

            // Both dashboards must reach the same health-record detail; the second is opened
            // directly, without going home again.
            Assert.Contains("(HealthRecordDetailView)", phone.Tap("Review your health information"));
            Assert.Contains("Default View", phone.Screen);
            phone.Do("open DashboardMultipleTilesViewModel");
            Assert.Contains("(HealthRecordDetailView)", phone.Tap("NavigationStringViewHealthRecord"));
        }

        [Fact]
        public void H07_TheNativeHealthRecordSummaryShowsTheBasicsAndViews()
        {
            using var phone = Open("UserHealthRecordViewModel", p =>
                p.User().List("conditions").Add(new JsonObject { ["id"] = "cond-flavour", ["conditionName"] = "Migraine" }));

            Assert.Contains("(UserHealthRecordView)", phone.Screen);
            // These values come from the participant's seeded profile, not from this test.
            Assert.Contains("168cm", phone.Screen);
            Assert.Contains("943 476 5919", phone.Screen);
            Assert.Contains("Another View", phone.Screen);
            Assert.Contains("Migraine", phone.Screen);
        }

        [Fact]
        public void I09_MyChartsCategoryDrawsTheStoredReadings()
        {
            // Stores today's reading of 71 with source "user" before the charts open, so the
            // category has data to draw.
            using var phone = Open("MyChartsViewModel", p =>
                RoutesTrackers.AddReading(p.User(), "608b30ec-e137-431f-8280-b9afd0ba0444", System.DateTime.Today, "71", string.Empty, "user"));
            Assert.Contains("Body measurements", phone.Screen);

            var screen = phone.Tap("Body measurements");

            Assert.Contains("(MyChartsDetailView)", screen);
            // The detail must show the stored 71 as the latest value.
            Assert.Contains("Latest: 71", screen);
        }
    }
}
