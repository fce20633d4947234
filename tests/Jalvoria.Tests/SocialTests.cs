/*
 * These tests drive the community, discussion, inbox, friends and profile web pages as the seeded
 * participant. The helpers reach each starting page, and they change the store directly to join a
 * community or to record both sides of a friendship before the pages are used. Each test then
 * checks both the screen text and the store. The last test checks that the pages keep profile
 * privacy and refuse unknown members, empty messages and unknown communities.
 */
using System.Linq;
using System.Text.Json.Nodes;
using JalvoriaApi;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs So01-So07: communities, discussions, messages, friends and members' profiles, on the website's pages.</summary>
    public class SocialTests
    {
        /// <summary>
        /// This is the seeded participant's username, written into member lists and friend entries.
        /// </summary>
        const string Participant = "participant-4821";

        /// <summary>Logs in with the footer's third slot on the communities home, and opens it.</summary>
        static Phone CommunitiesHome()
        {
            var phone = new Phone();
            // The footer option is set before GoHome so the footer shows the communities button
            // tapped below.
            phone.Store.AppSettings["footerMenuThirdOption"] = "7";
            phone.GoHome();
            Assert.Contains("(CommunitiesHomeView)", phone.Tap("button: NavigationStringCommunities"));
            return phone;
        }

        /// <summary>Logs in and opens a community's discussion by its app link.</summary>
        static Phone Discussion(string groupId)
        {
            var phone = new Phone();
            phone.GoHome();
            // The GroupId query names the community whose discussion opens.
            phone.Do("link https://app.studyportal.example/studyapp/dtopic/?GroupId=" + groupId);
            return phone;
        }

        static Phone More()
        {
            var phone = new Phone();
            phone.GoHome();
            phone.Menu("NavigationStringMore");
            return phone;
        }

        /// <summary>
        /// Single throws unless exactly one community has the id.
        /// </summary>
        static JsonObject Community(Phone phone, string id) => phone.Store.List("communities").Single(c => c.Str("id") == id);

        /// <summary>
        /// Joining is done by adding to the stored member list, bypassing the pages.
        /// </summary>
        static void Join(Phone phone, string id) => ((JsonArray)Community(phone, id)["members"]).Add(Participant);

        static string[] Members(Phone phone, string id) => ((JsonArray)Community(phone, id)["members"]).Select(m => m.GetValue<string>()).ToArray();

        /// <summary>
        /// Both sides are written: status is how a sees b and other is how b sees a. For example,
        /// ("received", "sent") means a holds a request that b sent.
        /// </summary>
        static void Befriend(Phone phone, string a, string b, string status = "friend", string other = "friend")
        {
            phone.Store.FindUser(a).List("friends").Add(new JsonObject { ["username"] = b, ["status"] = status });
            phone.Store.FindUser(b).List("friends").Add(new JsonObject { ["username"] = a, ["status"] = other });
        }

        [Fact]
        public void So01_So03_JoinACommunityFromTheCommunitiesHome()
        {
            using var phone = CommunitiesHome();

            Assert.Contains("(JoinNewCommunityView)", phone.Tap("CommunitiesHomeViewSubHeading1"));
            Assert.Contains("(CommunityView)", phone.Tap("web link: Walking groups"));
            var screen = phone.Tap("web button: Join this community");

            Assert.Contains("You joined this community.", screen);
            Assert.Contains(Participant, Members(phone, "grp-walking"));
        }

        [Fact]
        public void So02_MyCommunitiesListsTheOnesIJoined()
        {
            using var phone = Discussion("grp-sleep");
            // The join happens after the discussion is open, so the list shown on going back must
            // read the store afresh.
            Join(phone, "grp-sleep");

            var screen = phone.Do("back");

            Assert.Contains("(CommunitiesView)", screen);
            Assert.Contains("web link: Sleeping better", screen);
            // A community the participant did not join is left out of the list.
            Assert.DoesNotContain("Walking groups", screen);
        }

        [Fact]
        public void So04_PostInADiscussion()
        {
            using var phone = Discussion("grp-sleep");
            Join(phone, "grp-sleep");
            phone.Do("back");
            // The discussion is reopened from the participant's list of communities.
            phone.Tap("web link: Sleeping better");

            // The seeded post is shown as the author's username, a colon, then the post text.
            Assert.Contains("alex.morgan: A warm bath", phone.Screen);
            phone.Type("web field \"Your post\"", "Reading helps me.");
            var screen = phone.Tap("web button: Post");

            Assert.Contains("participant-4821: Reading helps me.", screen);
            // The new post is appended as the last entry of the community's posts.
            Assert.Equal("Reading helps me.", ((JsonArray)Community(phone, "grp-sleep")["posts"]).Last()["text"].GetValue<string>());
        }

        [Fact]
        public void So05_SendAPrivateMessage()
        {
            using var phone = More();

            phone.TapItem("NavigationStringInbox");
            phone.Tap("web link: New message");
            phone.Type("web field \"To\"", "alex.morgan");
            phone.Type("web field \"Subject\"", "Walk on Sunday");
            phone.Type("web field \"Message\"", "Shall we meet at ten?");
            var screen = phone.Tap("web button: Send");

            // The sent message is listed with its recipient and subject.
            Assert.Contains("web link: alex.morgan: Walk on Sunday", screen);
            // The recipient holds this one message, sent from the participant with the typed body.
            var received = phone.Store.FindUser("alex.morgan").List("messages").Single();
            Assert.Equal(Participant, received.Str("from"));
            Assert.Equal("Shall we meet at ten?", received.Str("body"));
        }

        [Fact]
        public void So06_AskForAndAcceptFriends()
        {
            using var phone = More();
            Befriend(phone, Participant, "jamie.lee", "received", "sent");

            phone.TapItem("NavigationStringFriends");
            phone.Type("web field \"Member's username\"", "alex.morgan");
            // The request shows as sent on the participant's side, and the other member holds it
            // as received.
            Assert.Contains("web link: alex.morgan (sent)", phone.Tap("web button: Send friend request"));
            // Accepting turns the received request into a friendship on both sides.
            var screen = phone.Tap("web link: Accept jamie.lee");

            Assert.Contains("web link: jamie.lee (friend)", screen);
            Assert.Equal("received", phone.Store.FindUser("alex.morgan").List("friends").Single().Str("status"));
            Assert.Equal("friend", phone.Store.FindUser("jamie.lee").List("friends").Single().Str("status"));
        }

        [Fact]
        public void So07_AFriendsProfileFromMyFriends()
        {
            using var phone = More();
            Befriend(phone, Participant, "alex.morgan");

            phone.TapItem("NavigationStringFriends");
            var screen = phone.Tap("web link: alex.morgan");

            Assert.Contains("(MyProfileView)", screen);
            Assert.Contains("web text: Alex Morgan", screen);
        }

        /// <summary>The social pages' rules: a private profile shows no details, a friends-only one shows
        /// them to friends; a message or friend request to an unknown member and an empty message are
        /// refused; an unknown community is not found.</summary>
        [Fact]
        public void TheSocialPagesKeepPrivacyAndRefuseUnknownMembers()
        {
            using var phone = More();
            // One member shows their profile only to themselves, and the other shows it to
            // friends.
            phone.Store.FindUser("alex.morgan").Settings["privacySettings"] = new JsonObject { ["profileVisibility"] = "onlyMe" };
            phone.Store.FindUser("jamie.lee").Settings["privacySettings"] = new JsonObject { ["profileVisibility"] = "friends" };
            Befriend(phone, Participant, "alex.morgan");
            // The participant is a friend of the first member but has only sent a request to the
            // second, so both profiles read as private.
            Befriend(phone, Participant, "jamie.lee", "sent", "received");

            phone.TapItem("NavigationStringFriends");
            Assert.Contains("This profile is private.", phone.Tap("web link: alex.morgan"));
            phone.Do("back");
            Assert.Contains("This profile is private.", phone.Tap("web link: jamie.lee"));
            phone.Do("back");
            phone.Type("web field \"Member's username\"", "nobody.here");
            // A request to an unknown username is refused with the reason.
            Assert.Contains("No member has that username.", phone.Tap("web button: Send friend request"));
            phone.Do("back");

            phone.TapItem("NavigationStringInbox");
            phone.Tap("web link: New message");
            phone.Type("web field \"To\"", "nobody.here");
            phone.Type("web field \"Message\"", "Hello");
            // An unknown recipient is refused even though the message has text.
            Assert.Contains("Choose a member to send the message to.", phone.Tap("web button: Send"));
            phone.Type("web field \"To\"", "alex.morgan");
            phone.Type("web field \"Message\"", "");
            // With a known recipient, an empty message is refused.
            Assert.Contains("Message is required.", phone.Tap("web button: Send"));
            phone.Do("back");

            // An unknown group id gives the not-found page.
            Assert.Contains("(HTTP 404)", phone.Do("link https://app.studyportal.example/studyapp/dtopic/?GroupId=grp-none"));
            // Neither refused send stored a message for the known recipient.
            Assert.Empty(phone.Store.FindUser("alex.morgan").List("messages"));
        }
    }
}
