/*
 * These tests drive the More menu's profile, settings, plan, privacy and info pages as the seeded
 * participant. After each form is saved, they check both the returned screen and the values in the
 * store. More logs in and opens the menu, Open taps a menu item by its name, and PrivacyCentre
 * follows a link inside the privacy centre. Several tests depend on the order of back steps,
 * because Open needs the More menu to be on screen. A settings form that refuses its input must
 * leave the stored password, profile and account unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalvoriaApi;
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
            phone.Menu("NavigationStringMore");
            // Failing here stops a test at the menu rather than at a later, less clear tap.
            Assert.Contains("(MoreMenuView)", phone.Screen);
            return phone;
        }

        /// <summary>Taps the More menu's item (its line begins with the item's icon, then its name).</summary>
        static string Open(Phone phone, string item)
        {
            // Tappable menu lines look like "[7] tap: icon | NavigationStringPassword"; split on "
            // | ", that gives ["[7] tap: icon", "NavigationStringPassword"].
            foreach (var line in phone.Screen.Split('\n'))
            {
                // The item must equal a whole segment past the first (index > 0), so text found
                // only in the icon segment or as part of a longer name does not match.
                if (line.Contains("] tap:") && System.Array.IndexOf(line.TrimEnd().Split(" | "), item) > 0)
                {
                    // The text between the leading '[' and the first ']' is the tap target, "7" in
                    // the example, so the command sent is "tap 7".
                    return phone.Do("tap " + line.Substring(1, line.IndexOf(']') - 1));
                }
            }
            // The exception carries the whole screen, so a missing item shows what the menu
            // offered.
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
        public void P12_ThePlanScreenShowsTheCurrentPlanAndComparesThePlans()
        {
            using var phone = new Phone();
            // The plan is set before GoHome so the app reads the premium plan when it opens.
            phone.User().PlanId = "premium";
            phone.GoHome();
            phone.Menu("NavigationStringMore");

            // The More menu shows the current plan's description, and tapping it opens the plan
            // screen.
            var screen = phone.Tap("No limits");

            // The current plan, then each plan the back end offers: name, price, description.
            Assert.Contains("(UserAccountPlanView)", screen);
            // This takes each label's text after "label: " (7 characters), trimmed; Skip(1) drops
            // the first label, and the next eight are the current plan's name and description,
            // then each plan's name, price and description, for example Free, 0.00, The free plan.
            var labels = screen.Split('\n').Where(l => l.Contains("] label: ")).Select(l => l.Substring(l.IndexOf("label: ") + 7).TrimEnd()).ToList();
            Assert.Equal(new[] { "Premium", "No limits", "Free", "0.00", "The free plan", "Premium", "4.99", "No limits" }, labels.Skip(1).Take(8));
        }

        /// <summary>Opens the privacy centre from the More menu and follows its link to the page.</summary>
        static string PrivacyCentre(Phone phone, string link)
        {
            Open(phone, "NavigationStringManagePrivacy");
            // The return value is the screen of the linked page, which callers check for its view.
            return phone.Tap("web link: " + link);
        }

        [Fact]
        public void P02_ChangeAndRemoveMyProfilePhoto()
        {
            var media = Directory.CreateTempSubdirectory("jalvoria-media").FullName;
            // The asserts compare against the bytes read back from this file, so its content only
            // has to survive storage unchanged.
            File.WriteAllBytes(Path.Combine(media, "me.png"), new byte[] { 137, 80, 78, 71, 1, 2, 3 });
            // The media folder is passed as an environment entry, and the gallery reads from it.
            using var phone = new Phone(new Dictionary<string, string> { ["JALVORIA_MEDIA_DIR"] = media });
            phone.GoHome();
            phone.Menu("NavigationStringMore");
            Open(phone, "NavigationStringEditProfile");
            phone.Tap("LabelChangePhoto");
            Assert.Contains("(UploadProfilePhotoView)", phone.Tap("label (tap)"));
            // The gallery choice picks me.png, the folder's only file.
            phone.Do("answer StringGallery");
            phone.Tap("ButtonSave");

            // The stored photo must be the file's bytes exactly.
            Assert.Equal(File.ReadAllBytes(Path.Combine(media, "me.png")), phone.User().Photo);

            phone.Tap("label (tap)");
            // Choosing the remove option and saving must clear the stored photo to null.
            phone.Do("answer StringRemovephoto");
            phone.Tap("ButtonSave");

            Assert.Null(phone.User().Photo);
        }

        [Fact]
        public void P03_P07_EditMyDetailsFromThePrivacyCentre()
        {
            using var phone = More();

            Assert.Contains("(EditProfileView)", PrivacyCentre(phone, "My details"));
            phone.Type("web field \"First name\"", "Samantha");
            // The field labelled About me is stored under aboutMe in the profile, as the assert
            // below checks.
            phone.Type("web field \"About me\"", "Walker");
            var screen = phone.Tap("web button: Save");

            Assert.Contains("Your profile was saved.", screen);
            Assert.Equal("Samantha", phone.User().Profile.Str("firstName"));
            Assert.Equal("Walker", phone.User().Profile.Str("aboutMe"));
        }

        [Fact]
        public void P04_ChangeMyPassword()
        {
            using var phone = More();

            Open(phone, "NavigationStringPassword");
            // The current password must match the seeded one, or the form refuses it, as the rules
            // test shows.
            phone.Type("web field \"Current password\"", "PT-4821-7733");
            phone.Type("web field \"New password\"", "Walk-2-Work");
            phone.Type("web field \"Confirm new password\"", "Walk-2-Work");

            Assert.Contains("Your password was changed.", phone.Tap("web button: Change password"));
            Assert.Equal("Walk-2-Work", phone.User().Password);
        }

        [Fact]
        public void P05_TurnOffAnEmailTopic()
        {
            using var phone = More();

            Open(phone, "NavigationStringEmailSettings");
            // Find gives the target of the newsletter checkbox's line while it is on, and toggle
            // turns it off.
            phone.Do("toggle " + phone.Find("web checkbox \"E-mail me about newsletter\": on"));
            var screen = phone.Tap("web button: Save");

            Assert.Contains("web checkbox \"E-mail me about newsletter\": off", screen);
            Assert.False(phone.User().Settings["emailSettings"].Bool("newsletter"));
            // Only the toggled topic changes; the messages topic stays on after the save.
            Assert.True(phone.User().Settings["emailSettings"].Bool("messages"));
        }

        [Fact]
        public void P06_MakeMyProfilePrivate()
        {
            using var phone = More();

            Assert.Contains("(PrivacySettingView)", PrivacyCentre(phone, "Privacy settings"));
            // The second option of the page's choice is expected to store onlyMe as the profile
            // visibility.
            phone.Do($"pick {phone.Find("web choice")} 2");
            phone.Tap("web button: Save");

            Assert.Equal("onlyMe", phone.User().Settings["privacySettings"].Str("profileVisibility"));
        }

        [Fact]
        public void P08_MyDataDownloadsInTheBrowser()
        {
            using var phone = More();

            Open(phone, "NavigationStringMyData");
            var screen = phone.Tap("web link: Download my data");

            Assert.Contains("(MyDataView)", screen);
            // The download goes to the browser, so the app stays on the data page and never shows
            // ManageDownloadData.
            Assert.DoesNotContain("ManageDownloadData", screen);
        }

        [Fact]
        public void P09_DeleteMyAccountLogsOut()
        {
            using var phone = More();

            Assert.Contains("(DeleteMyAccountView)", PrivacyCentre(phone, "Delete my account"));
            // Ticking the confirmation box is required; without it the delete is refused, as the
            // rules test shows.
            phone.Do("toggle " + phone.Find("web checkbox"));
            var screen = phone.Tap("web button: Delete my account");

            Assert.Contains("(TokenLoginView)", screen);
            // Deleting removes the participant from the store as well as logging out.
            Assert.Null(phone.Store.FindUser("participant-4821"));
        }

        /// <summary>The settings forms' rules: a wrong current password, new passwords that differ, an empty
        /// first name and an unticked deletion are refused with the reason, and nothing is stored.</summary>
        [Fact]
        public void ASettingsFormWithAWrongOrMissingValueSaysWhyAndStoresNothing()
        {
            using var phone = More();

            Open(phone, "NavigationStringPassword");
            phone.Type("web field \"Current password\"", "guess");
            phone.Type("web field \"New password\"", "Walk-2-Work");
            // The new-password confirmation is left empty here, but the wrong current password is
            // the reason reported.
            Assert.Contains("The current password is wrong.", phone.Tap("web button: Change password"));
            phone.Type("web field \"Current password\"", "PT-4821-7733");
            phone.Type("web field \"New password\"", "Walk-2-Work");
            phone.Type("web field \"Confirm new password\"", "Walk-2-Wrok");
            // The current password is right now and only the confirmation differs, so the mismatch
            // is the reason reported.
            Assert.Contains("The new passwords do not match.", phone.Tap("web button: Change password"));
            // Back returns to the More menu, which the Open call inside PrivacyCentre needs on
            // screen.
            phone.Do("back");

            PrivacyCentre(phone, "My details");
            phone.Type("web field \"First name\"", "");
            Assert.Contains("First name is required.", phone.Tap("web button: Save"));
            // Back returns to the privacy centre, whose delete link is tapped directly without
            // reopening the menu.
            phone.Do("back");

            phone.Tap("web link: Delete my account");
            Assert.Contains("Tick the box to confirm.", phone.Tap("web button: Delete my account"));

            // After every refusal, the seeded password, the first name and the account are all
            // still stored.
            Assert.Equal("PT-4821-7733", phone.User().Password);
            Assert.Equal("Sam", phone.User().Profile.Str("firstName"));
            Assert.NotNull(phone.Store.FindUser("participant-4821"));
        }

        /// <summary>P13: the free plan allows one sub-account; switching to the one past it asks to upgrade,
        /// and continuing free stays on the main account.</summary>
        [Fact]
        public void P13_ASubAccountPastThePlansLimitAsksToUpgrade()
        {
            using var phone = new Phone();
            foreach (var name in new[] { "robin.taylor", "casey.taylor" })
            {
                // Both sub-accounts are created straight in the store for the logged-in user,
                // before the app opens.
                RoutesUsers.CreateSubAccount(phone.Store, phone.User(), new System.Text.Json.Nodes.JsonObject { ["username"] = name, ["relationshipWithCarer"] = 1 });
            }
            phone.GoHome();
            phone.Do("link https://app.studyportal.example/studyapp/Pages/ManageSubAccounts.aspx");

            phone.Tap("row: robin.taylor");
            // The first sub-account is within the free plan's single allowance, so switching only
            // asks for confirmation, and answering no stays put.
            Assert.Contains("StringSwitchToSubAccountTitle", phone.Tap("StringSwitchAccount"));
            phone.Do("answer StringNo");
            phone.Tap("row: casey.taylor");
            // The second sub-account is past the limit, so switching opens the upgrade page
            // instead of asking.
            var screen = phone.Tap("StringSwitchAccount");

            Assert.Contains("(SubscriptionUpgradeView)", screen);
            Assert.Contains("FeatureSubAccountsAccessUpgrade", screen);
            // Continuing on the free plan leads to the contributing page rather than into the
            // sub-account.
            Assert.Contains("(ContributingView)", phone.Tap("ButtonContinueWithAFreeAccount"));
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
        [InlineData("NavigationStringNews", "(NewsView)", "The study's first year")]
        [InlineData("NavigationStringTermsOfUse", "(TermsAppView)", "/Mobile/TandC.aspx")]
        [InlineData("NavigationStringPrivacyPolicy", "(PrivacyPolicyAppView)", "/Mobile/PrivacyPolicy.aspx")]
        [InlineData("NavigationStringHelp", "(HelpView)", "web text: Help with Jalvoria Study Questions about Jalvoria Wellbeing Study? Write to the study team")]
        [InlineData("NavigationStringDisclaimer", "(DisclaimerView)", "DisclaimerView")]
        public void MoreMenuItemOpensItsPage(string item, string view, string address)
        {
            // Each row gives the menu item, the view it opens, and text the page must show: the
            // website path it loads, or page content where no path shows.
            using var phone = More();

            var screen = Open(phone, item);

            Assert.Contains(view, screen);
            Assert.Contains(address, screen);
        }
    }
}
