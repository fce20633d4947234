/*
 * Checks the home screen, the Today feed, the footer slots, the menus and the health-record hub
 * against a store seeded for each test. Home builds a phone and lets a test change the back end's
 * settings or user data before GoHome logs in to the Today feed. That order lets settings such as
 * footer slots take effect on the first render. The footer tests read the number of the last
 * screen line, which is the More tab, and count back from it to reach an earlier slot. Assertions
 * check both the screen text and the participant's stored records, readings, trackers and views.
 */
using System;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs D01-D10, P10, P11, the footer and H01-H08: home, the Today feed, the menus and the health-record hub.</summary>
    public class HomeTests
    {
        /// <summary>Logs in, accepts the consents and closes the welcome screen; the back end's settings first.</summary>
        static Phone Home(Action<ApiStore> setup = null)
        {
            var phone = new Phone();
            // Runs before GoHome, so footer settings and seeded records are in place when home
            // first draws.
            setup?.Invoke(phone.Store);
            phone.GoHome();
            return phone;
        }

        [Fact]
        public void D01_TheTodayFeedIsHomeAndTheFooterHoldsTheSeedsSlots()
        {
            using var phone = Home();

            Assert.Contains("(TodayFeedView)", phone.Screen);
            Assert.Contains("web: https://pwa.portal.example/today", phone.Screen);
            // Anchored with $ on the trimmed screen: the four footer buttons must be the last
            // lines, in this order, each with its bracketed number.
            Assert.Matches(@"button: NavigationStringHome\n\[\d+\] button: NavigationStringBuildHealthRecord\n\[\d+\] button: NavigationStringTrackers\n\[\d+\] button: NavigationTabMore$", phone.Screen.TrimEnd());
        }

        /// <summary>
        /// Seeds one condition before home, so the Today feed has a card for it.
        /// </summary>
        static Phone TodayWithACondition() => Home(s =>
        {
            s.FindUser("participant-4821").List("conditions").Add(new System.Text.Json.Nodes.JsonObject { ["id"] = "cond-1", ["conditionName"] = "Asthma" });
        });

        [Fact]
        public void D02_ATodayCardOpensItsRecordAndAnotherAddsOne()
        {
            using var phone = TodayWithACondition();

            var screen = phone.Tap("web link: Condition: Asthma");
            Assert.Contains("(AddConditionView) (modal)", screen);
            // The card opens the condition's form by its id, filled with its name.
            Assert.Contains("AddCondition.aspx?ConditionId=cond-1", screen);
            Assert.Contains("\"Condition name\": Asthma", screen);
            phone.Do("back");

            screen = phone.Tap("web link: Add condition");
            Assert.Contains("(AddConditionView) (modal)", screen);
            // Appends a newline so an empty name field on the screen's last line still matches an
            // empty value followed by a newline.
            Assert.Contains("\"Condition name\": \n", screen + "\n");
        }

        [Fact]
        public void D03_D04_RatingTheDayAndSwitchingOnTheCovidTrackersAreStored()
        {
            using var phone = TodayWithACondition();
            var user = phone.Store.FindUser("participant-4821");

            // A rating of 4 must be stored as a reading with value "4" and source "user".
            phone.Tap("web link: Feeling 4 of 5");
            phone.Tap("web link: Track COVID-19 symptoms");

            Assert.Contains(user.List(RoutesTrackers.Readings), r => r.Str("value") == "4" && r.Str("source") == "user");
            // The COVID link must add its tracker's id to the user's active trackers.
            Assert.Contains("b7ae49ac-dd5a-4f67-8d53-95e28531b73c", user.ActiveTrackers);
        }

        [Fact]
        public void D05_TheRemindersCardOpensTheRemindersActionSheet()
        {
            using var phone = TodayWithACondition();

            var screen = phone.Tap("web link: Set up reminders");

            Assert.Contains("(ActionSheetView)", screen);
            Assert.Contains("tap: TrackerViewStringTitle", screen);
        }

        [Fact]
        public void D06_TheFooterOpensThePartnerHomepageFromTheBackEnd()
        {
            using var phone = Home(s => s.AppSettings["footerMenuThirdOption"] = "13");
            // Set after GoHome and still expected on screen, because the partner page is only
            // opened by the tap below.
            phone.Store.PartnerHomepage["bannerTitle"] = "Spring check-in";

            var screen = phone.Tap("NavigationStringDashboard");

            Assert.Contains("(PartnerHomepageView)", screen);
            Assert.Contains("label: Spring check-in", screen);
            Assert.Contains("web text: Jalvoria Wellbeing Study A twelve-month study", phone.Tap("tap: About the study"));
        }

        [Fact]
        public void P11_TheFourthSlotOpensTheBurgerMenuWithItsCustomLink()
        {
            using var phone = Home();

            var screen = phone.Tap("NavigationTabMore");

            Assert.Contains("(OptionsMenuView) (modal)", screen);
            Assert.Contains("row: About the study", screen);
            Assert.Contains("NavigationStringBasics", screen);
            // Close returns to the Today feed.
            Assert.Contains("(TodayFeedView)", phone.Tap("ButtonClose"));
        }

        [Fact]
        public void P10_TheMoreMenuListsTheBackEndsItemsAndPlan()
        {
            using var phone = Home();

            var screen = phone.Menu("NavigationStringMore");

            Assert.Contains("(MoreMenuView)", screen);
            Assert.Contains("NavigationStringMyProfile", screen);
            Assert.Contains("Free | The free plan", screen);
            Assert.Contains("web text: Jalvoria Wellbeing Study Write to the study team at", phone.TapItem("Contact the study team"));
        }

        [Fact]
        public void D07_ACustomLinkOpensItsPageInTheWebView()
        {
            using var phone = Home();
            phone.Menu("NavigationStringMore");

            var screen = phone.TapItem("About the study");

            Assert.Contains("(CustomLinksView)", screen);
            Assert.Contains("web text: Jalvoria Wellbeing Study A twelve-month study", screen);

            // The back control is an unlabelled tappable label, and it returns to the More menu.
            screen = phone.Tap("label (tap): ");
            Assert.Contains("(MoreMenuView)", screen);
            Assert.Contains("tap: About the study", screen);
        }

        [Fact]
        public void D09_AResetRemindersSlotOpensTheLegacyHomeMenu()
        {
            using var phone = Home(s => s.AppSettings["footerMenuThirdOption"] = "26");
            var lines = phone.Screen.TrimEnd().Split('\n');
            // Reads the last line's bracketed number, so "[9] button: NavigationTabMore" gives 9,
            // then subtracts 1 for the third slot before the More tab.
            var third = int.Parse(lines[^1].Substring(1, lines[^1].IndexOf(']') - 1)) - 1;

            var screen = phone.Do("tap " + third);

            Assert.Contains("(HomeMenuView)", screen);
        }

        [Fact]
        public void Footer_ASlotNamingACustomLinkOpensItsPage()
        {
            using var phone = Home(s => s.AppSettings["footerMenuForthOption"] = "link-contact-team");
            var lines = phone.Screen.TrimEnd().Split('\n');
            // No subtraction, because the fourth slot is the last footer line itself.
            var fourth = int.Parse(lines[^1].Substring(1, lines[^1].IndexOf(']') - 1));

            var screen = phone.Do("tap " + fourth);

            Assert.Contains("(CustomLinksView)", screen);
            Assert.Contains("/Mobile/Study/Contact.aspx", screen);
        }

        [Fact]
        public void Footer_ASlotNamingNoPageOpensItsDefault()
        {
            using var phone = Home(s => s.AppSettings["footerMenuSecondOption"] = "20");
            var lines = phone.Screen.TrimEnd().Split('\n');
            // Minus 2 reaches the second slot, two places before the fourth.
            var second = int.Parse(lines[^1].Substring(1, lines[^1].IndexOf(']') - 1)) - 2;

            var screen = phone.Do("tap " + second);

            Assert.Contains("(ManageHealthRecordView)", screen);
        }

        [Fact]
        public void H01_H02_H03_TheHealthRecordHomeOpensTheHubAndTheRecord()
        {
            using var phone = Home();

            var screen = phone.Menu("NavigationStringHealthRecord");
            Assert.Contains("(HealthRecordHomeView)", screen);

            // This sub-heading leads to managing the record; the second sub-heading, used in later
            // tests, opens the record itself.
            screen = phone.Tap("HeathRecordHomeViewSubHeading1");
            Assert.Contains("(ManageHealthRecordView)", screen);
            Assert.Contains("row: NavigationStringFamilyHistory", screen);

            screen = phone.Tap("NavigationStringViewHealthRecord");
            Assert.Contains("(HealthRecordDetailView)", screen);
            Assert.Contains("Default View", screen);
        }

        [Fact]
        public void H05_SwitchingToASavedViewShowsIt()
        {
            using var phone = Home();
            var user = phone.Store.FindUser("participant-4821");
            user.List("conditions").Add(new JsonObject { ["id"] = "cond-1", ["conditionName"] = "Asthma" });
            user.List("medicines").Add(new JsonObject { ["id"] = "med-1", ["medicineName"] = "Salbutamol" });
            // The view's single option makes it show the condition but not the medicine, as the
            // assertions below expect.
            RoutesHealthRecord.NewView(phone.Store, user, new JsonObject { ["viewName"] = "For my GP", ["viewOptions"] = new JsonArray(new JsonObject { ["type"] = 8, ["value"] = "true" }) });
            phone.Menu("NavigationStringHealthRecord");
            // The default record lists everything, including the medicine.
            Assert.Contains("Salbutamol", phone.Tap("HeathRecordHomeViewSubHeading2"));

            // An unlabelled tap control opens the view picker.
            var screen = phone.Tap("tap: ");

            Assert.Contains("(HealthRecordViewSelectionView)", screen);
            screen = phone.Tap("For my GP");
            Assert.Contains("(HealthRecordDetailView)", screen);
            // The chosen view's name shows in an unlabelled field.
            Assert.Contains("field \"\": For my GP", screen);
            Assert.Contains("web text: For my GP Conditions Asthma", screen);
            Assert.DoesNotContain("Salbutamol", screen);
        }

        /// <summary>The record of the participant's saved view "For my GP" (a condition and a medicine recorded).</summary>
        static (Phone Phone, JsonObject View) SavedViewRecord()
        {
            var phone = Home();
            var user = phone.Store.FindUser("participant-4821");
            user.List("conditions").Add(new JsonObject { ["id"] = "cond-1", ["conditionName"] = "Asthma" });
            user.List("medicines").Add(new JsonObject { ["id"] = "med-1", ["medicineName"] = "Salbutamol" });
            // A view without options, so the medicine stays listed until the filter is applied.
            var view = RoutesHealthRecord.NewView(phone.Store, user, new JsonObject { ["viewName"] = "For my GP" });
            phone.Menu("NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading2");
            phone.Tap("web link: Show For my GP");
            return (phone, view);
        }

        [Fact]
        public void H04_FilterASavedViewToItsConditions()
        {
            var (phone, view) = SavedViewRecord();
            // A deconstructed tuple can't be a using declaration, so the phone is disposed through
            // a discard.
            using var _ = phone;
            Assert.Contains("Salbutamol", phone.Screen);

            var screen = phone.Tap("web link: Filter this record");
            Assert.Contains("(HealthRecordFiltersWebView) (modal)", screen);
            foreach (var section in new[] { "Medicines", "Allergies", "Symptoms", "Side effects", "Appointments", "Immunisations", "Procedures", "Observations", "Family history" })
            {
                // Unchecks every section except Conditions; toggle takes the checkbox's on-screen
                // number.
                phone.Do("toggle " + phone.Find($"web checkbox \"{section}\""));
            }
            screen = phone.Tap("web button: Apply");

            Assert.Contains("(HealthRecordDetailView)", screen);
            Assert.Contains("Asthma", screen);
            Assert.DoesNotContain("Salbutamol", screen);
            // Applying the filter must rewrite the saved view's options to exactly one entry of
            // type 8.
            Assert.Equal(8, Assert.Single(view["viewOptions"].AsArray())["type"].GetValue<int>());
        }

        [Fact]
        public void H06_SaveTheFilteredDefaultViewAsTheFirstView()
        {
            using var phone = Home();
            phone.Menu("NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading2");
            phone.Tap("web link: Filter this record");

            // Applying filters on the default view without a name is refused with the
            // required-name message.
            Assert.Contains("View name is required.", phone.Tap("web button: Apply"));
            phone.Type("web field \"View name\"", "Since January");
            // Date fields are set with a date command rather than typed.
            phone.Do("date " + phone.Find("web field \"From\"") + " 2026-01-01");
            var screen = phone.Tap("web button: Apply");

            // Saving the filtered default creates the participant's first and only view.
            var saved = Assert.Single(phone.Store.FindUser("participant-4821").Views);
            Assert.Equal("Since January", saved.Str("viewName"));
            Assert.Contains(saved["viewOptions"].AsArray(), o => o["type"].GetValue<int>() == 21);
            Assert.Contains("field \"\": Since January", screen);
        }

        [Fact]
        public void H08_TheHubsBasicsRowOpensPersonalBasicsWhichKeepWhatIsSaved()
        {
            using var phone = Home();
            phone.Menu("NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading1");

            var screen = phone.Tap("row: NavigationStringBasics");
            Assert.Contains("(BasicsView)", screen);
            // The form opens filled with the participant's seeded basics.
            Assert.Contains("web field \"Blood group\": A+", screen);
            Assert.Contains("web field \"Height\": 168", screen);
            phone.Type("web field \"Blood group\"", "O-");
            phone.Type("web field \"Weight\"", "63.5");
            // Saving returns to the hub.
            Assert.Contains("(ManageHealthRecordView)", phone.Tap("ButtonSave"));
            // Reopening must show the saved values rather than the seeded ones.
            screen = phone.Tap("row: NavigationStringBasics");

            Assert.Equal("O-", phone.Store.FindUser("participant-4821").Profile.Str("bloodGroup"));
            Assert.Equal("63.5", phone.Store.FindUser("participant-4821").Profile.Str("weight"));
            Assert.Contains("web field \"Blood group\": O-", screen);
        }
    }
}
