using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs C01-C22 and W01-W05: the circle of care, sharing and records shared with me.</summary>
    public class CareTests
    {
        const string Participant = "participant-4821";
        const string CircleOfCareLink = "link https://app.studyportal.example/studyapp/Pages/ManageSubAccounts.aspx";

        /// <summary>Logs in, passes the consents and the welcome, and opens the circle of care home
        /// (the deep link opens it with the accounts I contribute to on top; back shows the home).</summary>
        static Phone CircleOfCare()
        {
            var phone = new Phone();
            phone.GoHome();
            phone.Do(CircleOfCareLink);
            phone.Do("back");
            Assert.Contains("(CircleOfCareHomeView)", phone.Screen);
            return phone;
        }

        static Contributor Link(Phone phone, string owner, string carer) =>
            phone.Store.Contributors.Single(c => c.OwnerUsername == owner && c.ContributingUsername == carer);

        [Fact]
        public void C02_C05_MyCarersListsACarerAndRemovesOne()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading1");
            Assert.Contains("(MyContributorView)", phone.Screen);
            phone.Tap("row: alex.morgan");
            phone.Tap("ButtonDelete");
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
            Assert.Contains("row: alex.morgan", phone.Do("answer StringNo"));
            phone.Do("back");
            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            phone.Do("tap " + (phone.Find("row: jamie.lee | StringNewRequest") + 1));
            Assert.Contains("StringNewRequest", phone.Do("answer StringNo"));

            Assert.False(Link(phone, Participant, "alex.morgan").Deleted);
            Assert.Equal(2, Link(phone, "jamie.lee", Participant).InvitationStatus);
        }

        [Fact]
        public void C04_ChangeACarersPermissions()
        {
            using var phone = CircleOfCare();
            Assert.False(Link(phone, Participant, "alex.morgan").Permissions["chartPermission"].GetValue<bool>());

            phone.Tap("CircleOfCareHomeViewSubHeading1");
            phone.Tap("row: alex.morgan");
            phone.Tap("StringManagePermissions");
            phone.Do("toggle " + (phone.Find("EditContributorViewCharts") + 1));
            phone.Tap("ButtonSave");

            Assert.True(Link(phone, Participant, "alex.morgan").Permissions["chartPermission"].GetValue<bool>());
            Assert.Contains("(MyContributorView)", phone.Screen);
        }

        [Fact]
        public void C06_C12_AcceptAnInvitationToCare()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            Assert.Contains("row: alex.morgan", phone.Screen);
            phone.Do("tap " + (phone.Find("row: jamie.lee | StringNewRequest") + 2));
            var screen = phone.Do("answer StringYes");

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

            Assert.Equal(3, Link(phone, "jamie.lee", Participant).InvitationStatus);
            Assert.DoesNotContain("jamie.lee", screen);
        }

        [Fact]
        public void C13_StopCaringForSomeone()
        {
            using var phone = CircleOfCare();

            phone.Tap("CircleOfCareHomeViewSubHeading2");
            phone.Tap("ContributingViewContributingTab");
            phone.Do("tap " + (phone.Find("row: alex.morgan") + 1));
            phone.Tap("ButtonDelete");
            var screen = phone.Do("answer StringYes");

            Assert.True(Link(phone, "alex.morgan", Participant).Deleted);
            Assert.DoesNotContain("alex.morgan", screen);
        }

        [Fact]
        public void C14_C21_SavedViewsAndViewsSharedWithMe()
        {
            using var phone = CircleOfCare();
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

            Assert.Empty(owner.Views);
            Assert.DoesNotContain("For my GP", screen);
        }
    }
}
