using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs P01-P14 and A01-A09: profile, settings, subscription and about, from the More menu.</summary>
    public class ProfileTests
    {
        /// <summary>Logs in, passes the consents and the welcome, and opens the More menu.</summary>
        static Phone More()
        {
            var phone = new Phone();
            phone.GoHome();
            phone.Tap("button: NavigationStringMore");
            Assert.Contains("(MoreMenuView)", phone.Screen);
            return phone;
        }

        /// <summary>Taps the More menu's item (its line begins with the item's icon, then its name).</summary>
        static string Open(Phone phone, string item)
        {
            foreach (var line in phone.Screen.Split('\n'))
            {
                if (line.Contains("] tap:") && System.Array.IndexOf(line.TrimEnd().Split(" | "), item) > 0)
                {
                    return phone.Do("tap " + line.Substring(1, line.IndexOf(']') - 1));
                }
            }
            throw new System.InvalidOperationException(item + " is not in the More menu:\n" + phone.Screen);
        }

        [Fact]
        public void P01_MyLoginProfileShowsWhoIsLoggedIn()
        {
            using var phone = More();

            var screen = Open(phone, "NavigationStringEditProfile");

            Assert.Contains("(UserLoginProfileView)", screen);
            Assert.Contains("participant-4821", screen);
        }

        [Fact]
        public void P12_ThePlanIsTheFreeOne()
        {
            using var phone = More();

            var screen = phone.Tap("The free plan");

            Assert.Contains("(UserAccountPlanView)", screen);
            Assert.Contains("Free", screen);
        }

        /// <summary>The jobs whose page is on the website: the More menu opens the view on the website's page.</summary>
        [Theory]
        [InlineData("NavigationStringMyProfile", "(MyProfileView)", "/mobile/profile/participant-4821")]
        [InlineData("NavigationStringInbox", "(InboxView)", "/Mobile/Profile/Inbox.aspx")]
        [InlineData("NavigationStringFriends", "(FriendsView)", "/Mobile/Profile/Friends.aspx")]
        [InlineData("NavigationStringPassword", "(EditPasswordView)", "/Mobile/Profile/EditPassword.aspx")]
        [InlineData("NavigationStringEmailSettings", "(EmailSettingView)", "/Mobile/Profile/EmailSetting.aspx")]
        [InlineData("NavigationStringManagePrivacy", "(PrivacyComplianceView)", "/Mobile/Profile/PrivacyCompliance.aspx")]
        [InlineData("NavigationStringMyData", "(MyDataView)", "/Mobile/Profile/ManageMyData.aspx")]
        [InlineData("NavigationStringNews", "(NewsView)", "/app/news/")]
        [InlineData("NavigationStringTermsOfUse", "(TermsAppView)", "/Mobile/TandC.aspx")]
        [InlineData("NavigationStringPrivacyPolicy", "(PrivacyPolicyAppView)", "/Mobile/PrivacyPolicy.aspx")]
        [InlineData("NavigationStringHelp", "(HelpView)", "web: http")]
        [InlineData("NavigationStringDisclaimer", "(DisclaimerView)", "DisclaimerView")]
        public void MoreMenuItemOpensItsPage(string item, string view, string address)
        {
            using var phone = More();

            var screen = Open(phone, item);

            Assert.Contains(view, screen);
            Assert.Contains(address, screen);
        }
    }
}
