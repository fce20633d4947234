/*
 * Drives a simulated phone running the app through the circle of care screens and through records
 * others share, then checks both the screen text each step returns and the state left in the
 * phone's Store. Each test builds its own Phone, mostly through CircleOfCare; WithASubAccount,
 * SavedViews and SharedWithMe first add data through RoutesUsers, RoutesHealthRecord and
 * RoutesTrackers rather than through the screens. Steps name controls by resource key or row
 * label; where a row holds several controls, Find gives the row's position and a tap or toggle at
 * an offset from it picks one. Link finds the carer link between two usernames, so asserts can
 * read its invitation status, permissions and Deleted flag.
 */
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs C01-C22 and W01-W05: the circle of care, sharing and records shared with me.</summary>
    public class CareTests
    {
        /// <summary>
        /// The username the tests treat as the phone's own account: links where it is the owner are
        /// its carers (C02), and links where it is the contributing username are people it cares
        /// for (C13).
        /// </summary>
        const string Participant = "participant-4821";

        /// <summary>Logs in, passes the consents and the welcome, and opens the circle of care home from the burger menu.</summary>
        static Phone CircleOfCare()
        {
            var phone = new Phone();
            phone.GoHome();
            // Menu returns the screen it lands on, so a wrong landing fails here, before the
            // test's own steps run.
            Assert.Contains("(CircleOfCareHomeView)", phone.Menu("NavigationStringCareCircle"));
            return phone;
        }

        /// <summary>
        /// Single throws when no link or more than one link matches, so a duplicate link fails the
        /// test as well. Removed links are still found, because removal only sets Deleted, as C02
        /// asserts.
        /// </summary>
        static Contributor Link(Phone phone, string owner, string carer) =>
            phone.Store.Contributors.Single(c => c.OwnerUsername == owner && c.ContributingUsername == carer);

        [Fact]
        public void C02_C05_MyCarersListsACarerAndRemovesOne()
        {
            // The using declaration disposes the phone when the test ends, whether the asserts
            // pass or fail.
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading1");
            Assert.Contains("(MyContributorView)", phone.Screen);
            phone.Tap("row: alex.morgan");
            phone.Tap("ButtonDelete");
            // Answering StringYes confirms the removal; the returned screen is the refreshed list,
            // which must no longer show the carer.
            var screen = phone.Do("answer StringYes");

            Assert.True(Link(phone, Participant, "alex.morgan").Deleted);
            Assert.DoesNotContain("alex.morgan", screen);
        }

        [Fact]
        public void RemovingACarerOrDecliningAnInvitationAnsweredNoChangesNothing()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading1");
            phone.Tap("row: alex.morgan");
            phone.Tap("ButtonDelete");
            // Answering StringNo must leave the carer's row on the returned screen.
            Assert.Contains("row: alex.morgan", phone.Do("answer StringNo"));
            phone.Do("back");
            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            // The element one position past the row of the new request is the one that declines it
            // (C12); answering No here must keep the request visible.
            phone.Do("tap " + (phone.Find("row: jamie.lee | StringNewRequest") + 1));
            Assert.Contains("StringNewRequest", phone.Do("answer StringNo"));

            Assert.False(Link(phone, Participant, "alex.morgan").Deleted);
            // The invitation keeps status 2, the status it started with and the one a fresh
            // invitation gets in C03.
            Assert.Equal(2, Link(phone, "jamie.lee", Participant).InvitationStatus);
        }

        [Fact]
        public void C04_ChangeACarersPermissions()
        {
            using var phone = CircleOfCare();
            // Precondition: the chart permission starts false, so the single toggle below must
            // turn it true.
            Assert.False(Link(phone, Participant, "alex.morgan").Permissions["chartPermission"].GetValue<bool>());

            phone.Tap("CircleOfCareHomeViewSubHeading1");
            phone.Tap("row: alex.morgan");
            phone.Tap("StringManagePermissions");
            // The chart switch is the element right after the EditContributorViewCharts label.
            phone.Do("toggle " + (phone.Find("EditContributorViewCharts") + 1));
            phone.Tap("ButtonSave");

            Assert.True(Link(phone, Participant, "alex.morgan").Permissions["chartPermission"].GetValue<bool>());
            Assert.Contains("(MyContributorView)", phone.Screen);
        }

        [Fact]
        public void C04_PermissionsTheBackEndRefusesShowAnError()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading1");
            phone.Tap("row: alex.morgan");
            phone.Tap("StringManagePermissions");
            // Marking the link deleted in the store after the permissions page is open makes the
            // back end refuse the save; both asserts below depend on that refusal.
            Link(phone, Participant, "alex.morgan").Deleted = true;

            phone.Do("toggle " + (phone.Find("EditContributorViewCharts") + 1));
            var screen = phone.Tap("ButtonSave");

            Assert.Contains("ErrorGeneric", screen);
            // A refused save must not have changed the stored permission.
            Assert.False(Link(phone, Participant, "alex.morgan").Permissions["chartPermission"].GetValue<bool>());
        }

        [Fact]
        public void C06_C12_AcceptAnInvitationToCare()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            Assert.Contains("row: alex.morgan", phone.Screen);
            // Two positions past the new request's row is the control that accepts it; one past
            // declines (see C12).
            phone.Do("tap " + (phone.Find("row: jamie.lee | StringNewRequest") + 2));
            var screen = phone.Do("answer StringYes");

            // Accepting moves the status from 2 to 1.
            Assert.Equal(1, Link(phone, "jamie.lee", Participant).InvitationStatus);
            Assert.DoesNotContain("StringNewRequest", screen);
        }

        [Fact]
        public void C12_DeclineAnInvitationToCare()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            phone.Do("tap " + (phone.Find("row: jamie.lee | StringNewRequest") + 1));
            var screen = phone.Do("answer StringYes");

            // Declining the same request gives status 3, and the row leaves the list.
            Assert.Equal(3, Link(phone, "jamie.lee", Participant).InvitationStatus);
            Assert.DoesNotContain("jamie.lee", screen);
        }

        [Fact]
        public void C13_StopCaringForSomeone()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            // One past the row opens that person's options, where ButtonDelete ends the caring
            // link.
            phone.Do("tap " + (phone.Find("row: alex.morgan") + 1));
            phone.Tap("ButtonDelete");
            var screen = phone.Do("answer StringYes");

            Assert.True(Link(phone, "alex.morgan", Participant).Deleted);
            Assert.DoesNotContain("alex.morgan", screen);
        }

        [Fact]
        public void C03_InviteACarerByEmail()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading1");

            var screen = phone.Tap("\uE9D1");
            Assert.Contains("/Mobile/Profile/AddContributor.aspx", screen);
            phone.Type("web field \"E-mail or username\"", "jamie.lee@mail.example");
            // No offset here: the web checkbox is itself the element Find returns.
            phone.Do("toggle " + phone.Find("web checkbox \"healthRecord\""));
            screen = phone.Tap("ButtonSave");

            var link = Link(phone, Participant, "jamie.lee");
            // A new invitation starts at status 2, with the permission ticked on the form stored
            // on the link.
            Assert.Equal(2, link.InvitationStatus);
            Assert.True(link.Permissions["healthRecordPermission"].GetValue<bool>());
            Assert.Contains("row: jamie.lee", screen);
        }

        [Fact]
        public void C03_AnInvitationWithoutAnAddressOrToAStrangerIsRefused()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading1");
            phone.Tap("\uE9D1");

            // Saving an empty form shows the required-field message; the second save checks an
            // address no user has.
            Assert.Contains("E-mail or username is required.", phone.Tap("ButtonSave"));
            phone.Type("web field \"E-mail or username\"", "nobody@mail.example");
            Assert.Contains("No one with that e-mail or username can be invited.", phone.Tap("ButtonSave"));
            // The store holds three links before the test (participant and alex.morgan both ways,
            // plus jamie.lee's request), so three means neither refused save added one.
            Assert.Equal(3, phone.Store.Contributors.Count);
        }

        [Fact]
        public void C07_AddASubAccount()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading2");

            Assert.Contains("/Mobile/Profile/AddSubAccount.aspx", phone.Tap("\uE9D1"));
            phone.Type("web field \"Username\"", "sam.junior");
            phone.Type("web field \"First name\"", "Sam");
            // The sub-account page is saved with its own web button, not the ButtonSave key used
            // on the invitation page.
            var screen = phone.Tap("web button: Save");

            Assert.Equal(Participant, phone.Store.FindUser("sam.junior").OwnerUsername);
            Assert.Contains("(ContributingView)", screen);
            Assert.Contains("sam.junior", screen);
        }

        [Fact]
        public void C07_ASubAccountNeedsAFreeUsername()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("\uE9D1");

            Assert.Contains("Username is required.", phone.Tap("web button: Save"));
            phone.Type("web field \"Username\"", "alex.morgan");
            Assert.Contains("The username is already taken.", phone.Tap("web button: Save"));
            // Neither refused save created a user, so no user in the store is a sub-account.
            Assert.DoesNotContain(phone.Store.Users, u => u.IsSubAccount);
        }

        /// <summary>The circle of care's managed accounts with a sub-account of the participant's, its options open.</summary>
        internal static Phone WithASubAccount()
        {
            var phone = CircleOfCare();
            // The sub-account is made straight in the store before the managed accounts list is
            // opened, so that list already shows its row.
            RoutesUsers.CreateSubAccount(phone.Store, phone.Store.FindUser(Participant), new JsonObject { ["username"] = "sam.junior" });
            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("row: sam.junior");
            return phone;
        }

        [Fact]
        public void C08_DeleteASubAccount()
        {
            using var phone = WithASubAccount();

            phone.Tap("ButtonDelete");
            var screen = phone.Do("answer StringYes");

            // Deleting the sub-account removes the user itself, so FindUser gives null.
            Assert.Null(phone.Store.FindUser("sam.junior"));
            Assert.DoesNotContain("sam.junior", screen);
        }

        [Fact]
        public void C09_C11_SwitchIntoASubAccountAndBackFromTheCircleOfCare()
        {
            using var phone = WithASubAccount();

            phone.Tap("StringSwitchAccount");

            Assert.Contains("(TodayFeedView)", phone.Do("answer StringYes"));
            // The switch is persisted in the settings file as the sub-account's username.
            Assert.Contains("\"id_sub_username\": \"sam.junior\"", System.IO.File.ReadAllText(phone.SettingsFile));

            // After the switch the app is on the today feed, so the circle of care is reopened
            // from the burger menu.
            phone.Menu("NavigationStringCareCircle");
            phone.Tap("CircleOfCareHomeViewSwitchToMainAccountHeading");
            Assert.Contains("(TodayFeedView)", phone.Do("answer StringYes"));
            // Switching back writes an empty string to the same setting.
            Assert.Contains("\"id_sub_username\": \"\"", System.IO.File.ReadAllText(phone.SettingsFile));
        }

        [Fact]
        public void C10_C11_CarerModeForSomeoneAndBack()
        {
            using var phone = CircleOfCare();
            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            phone.Do("tap " + (phone.Find("row: alex.morgan") + 1));
            phone.Tap("StringSwitchAccount");

            // Switching to someone the participant cares for opens carer mode rather than the
            // today feed.
            Assert.Contains("(CarerModeView)", phone.Do("answer StringYes"));
            Assert.Contains("\"id_sub_username\": \"alex.morgan\"", System.IO.File.ReadAllText(phone.SettingsFile));

            phone.Tap("ButtonExitCarerMode");
            Assert.Contains("(TodayFeedView)", phone.Do("answer StringYes"));
            Assert.Contains("\"id_sub_username\": \"\"", System.IO.File.ReadAllText(phone.SettingsFile));
        }

        [Fact]
        public void C22_TheSwitchProfileHubListsMyProfiles()
        {
            using var phone = new Phone();
            // The setting is changed before GoHome so the home screen is built with it.
            phone.Store.AppSettings["footerMenuThirdOption"] = "26";
            phone.GoHome();
            phone.Tap("NavigationStringResetReminders");

            // The profile hub is opened by the element two positions past the
            // NavigationStringPeople item.
            var screen = phone.Do("tap " + (phone.Find("NavigationStringPeople") + 2));
            Assert.Contains("(SwitchProfileView)", screen);
            Assert.Contains("row: alex.morgan", screen);

            screen = phone.Tap("SwitchProfileViewTabContributors");
            Assert.Contains("alex.morgan: Caring for you", screen);
            screen = phone.Tap("SharedHealthRecordListViewTitle");
            // Nothing has been shared with the participant here, so the shared records list shows
            // its empty-state heading.
            Assert.Contains("NoDataViewStringSharedHealthRecordListHeading", screen);
        }

        [Fact]
        public void C14_C21_SavedViewsAndViewsSharedWithMe()
        {
            using var phone = CircleOfCare();
            // One view is owned by the participant and one is Jamie's, shared with the participant
            // by username; the first must show on the main list and the second only under the
            // shared-with-me tab.
            RoutesHealthRecord.NewView(phone.Store, phone.Store.FindUser(Participant), new JsonObject { ["viewName"] = "For my GP" });
            RoutesHealthRecord.NewView(phone.Store, phone.Store.FindUser("jamie.lee"), new JsonObject
            {
                ["viewName"] = "Jamie's record",
                ["activeSharing"] = true,
                ["sharedViewUsers"] = new JsonArray { new JsonObject { ["userName"] = Participant } }
            });

            var screen = phone.Tap("CircleOfCareHomeViewSubHeading3");
            Assert.Contains("(HealthRecordSharingView)", screen);
            Assert.Contains("For my GP", screen);
            screen = phone.Tap("HealthRecordSharingViewSharedWithMe");
            Assert.Contains("Jamie's record", screen);
        }

        /// <summary>The participant's saved view "For my GP", on the list of saved and shared views.</summary>
        static (Phone Phone, JsonObject View) SavedViews(bool shared = false)
        {
            // With shared set, the view is created already sharing with one e-mail address, which
            // C17 needs in order to have something to pause.
            var phone = CircleOfCare();
            var view = RoutesHealthRecord.NewView(phone.Store, phone.Store.FindUser(Participant), new JsonObject
            {
                ["viewName"] = "For my GP",
                ["activeSharing"] = shared,
                ["sharedViewUsers"] = shared ? new JsonArray { new JsonObject { ["email"] = "jamie.lee@mail.example" } } : new JsonArray()
            });
            phone.Tap("CircleOfCareHomeViewSubHeading3");
            return (phone, view);
        }

        [Fact]
        public void C15_C16_EditAViewAndShareItByEmail()
        {
            var (phone, view) = SavedViews();
            // A deconstructed tuple cannot be a using declaration, so the phone is disposed
            // through this discard.
            using var _ = phone;

            // One past the view's row opens its edit page, whose address carries the view's id;
            // two past opens its options (pause, clone, export, delete).
            var screen = phone.Do("tap " + (phone.Find("For my GP") + 1));
            Assert.Contains("/Mobile/HealthRecord/ShareView.aspx?FilterId=" + view.Str("id"), screen);
            phone.Type("web field \"View name\"", "For Dr Lee");
            phone.Type("web field \"Invite by e-mail", "jamie.lee@mail.example");
            screen = phone.Tap("ButtonSave");

            Assert.Equal("For Dr Lee", view.Str("viewName"));
            Assert.True(view.Bool("activeSharing"));
            // The share was typed as an e-mail address but is stored under the matching username.
            Assert.Equal("jamie.lee", view["sharedViewUsers"][0]["userName"].GetValue<string>());
            Assert.Contains("(HealthRecordSharingView)", screen);
        }

        [Fact]
        public void C16_SharingNeedsAViewNameAndEmailAddresses()
        {
            var (phone, view) = SavedViews();
            using var _ = phone;
            phone.Do("tap " + (phone.Find("For my GP") + 1));

            // A name of a single space counts as missing. The name is then restored so the next
            // save fails only on the invite field.
            phone.Type("web field \"View name\"", " ");
            Assert.Contains("View name is required.", phone.Tap("ButtonSave"));
            phone.Type("web field \"View name\"", "For my GP");
            phone.Type("web field \"Invite by e-mail", "jamie.lee");
            Assert.Contains("Give e-mail addresses only.", phone.Tap("ButtonSave"));
            // Neither refused save turned sharing on.
            Assert.False(view.Bool("activeSharing"));
        }

        [Fact]
        public void C17_PauseSharingAView()
        {
            var (phone, view) = SavedViews(shared: true);
            using var _ = phone;

            phone.Do("tap " + (phone.Find("For my GP") + 2));
            var screen = phone.Tap("StringPauseSharing");

            Assert.False(view.Bool("activeSharing"));
            // Pausing also clears the list of people the view was shared with, not just the flag.
            Assert.Empty(view["sharedViewUsers"].AsArray());
            Assert.Contains("(HealthRecordSharingView)", screen);
        }

        [Fact]
        public void C18_C20_CloneAViewAndExportItToPdf()
        {
            var (phone, view) = SavedViews();
            using var _ = phone;
            var owner = phone.Store.FindUser(Participant);

            phone.Do("tap " + (phone.Find("For my GP") + 2));
            phone.Tap("StringClone");
            // The expected name has two spaces before "(Copy)" and a new id, so any change in how
            // clone names are built breaks this assert.
            Assert.Contains(owner.Views, v => v.Str("viewName") == "For my GP  (Copy)" && v.Str("id") != view.Str("id"));

            // The list now holds both the original and the copy; the export only has to return to
            // the sharing view.
            phone.Do("tap " + (phone.Find("For my GP") + 2));
            Assert.Contains("(HealthRecordSharingView)", phone.Tap("StringExportToPDF"));
        }

        /// <summary>Jamie shares a view of a condition, a journal note, a document and a reading with the participant.</summary>
        static Phone SharedWithMe()
        {
            var phone = CircleOfCare();
            var jamie = phone.Store.FindUser("jamie.lee");
            // One item of each kind is seeded into Jamie's lists so the shared pages have text to
            // find: Eczema on the record, the note text, letter.pdf and the reading.
            jamie.List("conditions").Add(new JsonObject { ["id"] = "cond-jamie", ["conditionName"] = "Eczema" });
            jamie.List("journal").Add(new JsonObject { ["id"] = "note-jamie", ["title"] = "Flare-up", ["notes"] = "Worse after swimming" });
            jamie.List("filevault").Add(new JsonObject { ["id"] = "doc-jamie", ["title"] = "Skin clinic letter", ["fileName"] = "letter.pdf" });
            // A reading of 3 dated today; W03 expects the Charts page to show that value.
            RoutesTrackers.AddReading(jamie, "93a05fcb-2186-4d68-9e3b-624ce9717917", System.DateTime.Today, "3", string.Empty, "user");
            RoutesHealthRecord.NewView(phone.Store, jamie, new JsonObject
            {
                ["viewName"] = "Jamie's record",
                ["activeSharing"] = true,
                ["sharedViewUsers"] = new JsonArray { new JsonObject { ["userName"] = Participant } }
            });
            return phone;
        }

        [Fact]
        public void W01_W02_ReadARecordSharedWithMe()
        {
            using var phone = SharedWithMe();

            // Following the viewer address without a view id lists every record shared with the
            // participant.
            var screen = phone.Do("link https://app.studyportal.example/studyapp/Pages/Viewer/View.aspx");
            Assert.Contains("(SharedHealthRecordListView)", screen);
            screen = phone.Tap("web link: Jamie's record (jamie.lee)");

            Assert.Contains("(SharedHealthRecordView)", screen);
            Assert.Contains("Eczema", screen);
        }

        [Fact]
        public void W02_ALinkToARecordSharedWithMeOpensIt()
        {
            using var phone = SharedWithMe();
            // Assert.Single also checks that Jamie has exactly the one view SharedWithMe created,
            // and returns it for its id.
            var view = Assert.Single(phone.Store.FindUser("jamie.lee").Views);

            // With the view id and owner username in the query, the same address opens that record
            // directly, skipping the list.
            var screen = phone.Do($"link https://app.studyportal.example/studyapp/Pages/Viewer/View.aspx?ViewId={view.Str("id")}&UserName=jamie.lee");

            Assert.Contains("(SharedHealthRecordView)", screen);
            Assert.Contains("Eczema", screen);
        }

        [Fact]
        public void W03_W04_W05_TheSharedChartsDocumentsAndNotes()
        {
            using var phone = SharedWithMe();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/Viewer/View.aspx");
            phone.Tap("web link: Jamie's record (jamie.lee)");

            Assert.Contains("Worse after swimming", phone.Tap("web link: Notes"));
            Assert.Contains("(SharedNoteView)", phone.Screen);
            // Going back returns to Jamie's record, so the next web link is found on it.
            phone.Do("back");
            Assert.Contains("letter.pdf", phone.Tap("web link: Documents"));
            Assert.Contains("(SharedDocumentView)", phone.Screen);
            phone.Do("back");
            Assert.Contains("How am I doing: 3", phone.Tap("web link: Charts"));
            Assert.Contains("(SharedChartView)", phone.Screen);
        }

        [Fact]
        public void W01_NothingSharedWithMeShowsTheEmptyPage()
        {
            using var phone = CircleOfCare();

            // With nothing shared with the participant, the same address lands on the empty page
            // instead of the list.
            var screen = phone.Do("link https://app.studyportal.example/studyapp/Pages/Viewer/View.aspx");

            Assert.Contains("(NoDataView)", screen);
            Assert.Contains("NoDataViewStringSharedHealthRecordListHeading", screen);
        }

        [Fact]
        public void C19_DeleteASavedView()
        {
            using var phone = CircleOfCare();
            var owner = phone.Store.FindUser(Participant);
            RoutesHealthRecord.NewView(phone.Store, owner, new JsonObject { ["viewName"] = "For my GP" });

            phone.Tap("CircleOfCareHomeViewSubHeading3");
            phone.Do("tap " + (phone.Find("For my GP") + 2));
            phone.Tap("ButtonDelete");
            var screen = phone.Do("answer StringYes");

            // The participant's only view was the one just deleted, so their views are now empty.
            Assert.Empty(owner.Views);
            Assert.DoesNotContain("For my GP", screen);
        }
    }
}
