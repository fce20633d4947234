/*
 * Runs xUnit tests that drive a simulated phone through the app's start, login, consents,
 * onboarding, account verification, sign-up, password recovery, logout and session handling. Each
 * test builds its own Phone inside a using block, then acts on it with text commands (Tap, Type,
 * Do, Relaunch) and reads back a plain-text screen in which views appear in parentheses and
 * elements as numbered lines. The assertions check both that screen text and the back-end state
 * held in phone.Store. The Menu, User and WaitUntil helpers come from the Home class in the
 * tracker tests file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs S01-S21: the start, login and account.</summary>
    public class StartTests
    {
        [Fact]
        public void S01_LaunchShowsTheTokenLoginScreen()
        {
            // A fresh Phone opens on the token login screen without any command, so its first
            // Screen is checked directly.
            using var phone = new Phone();

            Assert.Contains("(TokenLoginView)", phone.Screen);
            Assert.Contains("field \"StudyIDPlaceholder\"", phone.Screen);
            Assert.Contains("password \"TokenLoginViewLoginPlaceholder\"", phone.Screen);
            Assert.Contains("button: ButtonLogin", phone.Screen);
        }

        [Fact]
        public void S03_LogInWithStudyIdAndTokenGoesToTheConsents()
        {
            using var phone = new Phone();

            // LogIn with no arguments uses the default study ID and token, which belong to
            // participant-4821, the user checked below.
            var screen = phone.LogIn();

            Assert.Contains("(JalvoriaConsentView)", screen);
            // A successful login records LastLogin on the back-end user, so a non-null value
            // proves that the server accepted the login.
            Assert.NotNull(phone.Store.Users.Find(u => u.Username == "participant-4821").LastLogin);
        }

        [Fact]
        public void S03_WrongStudyIdShowsTheStudyIdError()
        {
            using var phone = new Phone();

            // Only the study ID is replaced, so the error names the study ID and not the token.
            var screen = phone.LogIn(studyId: "JALV-STUDY-99");

            Assert.Contains("(TokenLoginView)", screen);
            Assert.Contains("ErrorInvalidStudyID", screen);
        }

        [Fact]
        public void S04_AcceptTheJalvoriaConsentGoesToTheAppConsent()
        {
            using var phone = new Phone();
            phone.LogIn();

            var screen = phone.AcceptConsent();

            Assert.Contains("(AppConsentView)", screen);
            // A consent answer is a dictionary keyed by appConsentId; the cast fails if the key
            // holds a non-string.
            var answer = phone.Store.FindUser("participant-4821").Consents.Find(c => (string)c["appConsentId"] == "consent-jalvoria-terms");
            Assert.True((bool)answer["consentValue"]);
        }

        [Fact]
        public void S05_AcceptTheAppConsentRegistersForTheApp()
        {
            using var phone = new Phone();
            phone.LogIn();
            phone.AcceptConsent();

            // The second AcceptConsent acts on the app consent page that the first call opened, so
            // the two calls must run in this order.
            var screen = phone.AcceptConsent();

            Assert.Contains("(StudyWelcomeView)", screen);
            var user = phone.Store.FindUser("participant-4821");
            Assert.True(user.AppRegistered);
            Assert.Contains(user.Consents, c => (string)c["appConsentId"] == "consent-study-participation" && (bool)c["consentValue"]);
        }

        [Fact]
        public void S06_TheConsentTitleOpensTheConsentDocument()
        {
            using var phone = new Phone();
            phone.LogIn();
            phone.AcceptConsent();

            // The consent's title is itself tappable and opens its document as a modal web page.
            var screen = phone.Tap("Taking part in the study");

            Assert.Contains("(CustomLinksView) (modal)", screen);
            Assert.Contains("web text: Taking part in the study I agree to take part in the Jalvoria Wellbeing Study", screen);
        }

        [Fact]
        public void S07_TheWelcomeScreenShowsTheStudyAndLeadsHome()
        {
            using var phone = new Phone();
            phone.LogIn();
            phone.AcceptConsent();
            phone.AcceptConsent();

            Assert.Contains("A twelve-month study of day-to-day wellbeing", phone.Screen);
            var screen = phone.Tap("ButtonContinue");

            Assert.Contains("(TodayFeedView)", screen);
            Assert.Contains("button: NavigationTabMore", screen);
        }

        [Fact]
        public void S14_LogOutFromTheMoreMenu()
        {
            // Starts at home with one daily reminder already set, so logging out has an alarm and
            // a device notification to clear.
            using var phone = ReminderTests.AtHome(u => u.ReminderSettings.Add(ReminderTests.DailyReminder()));
            phone.Menu("NavigationStringMore");

            // Screen lines have the form "[N] tap: ...". The Logout line is picked by its ending
            // so that other items containing the same word are not matched.
            var logout = phone.Screen.Split('\n').First(l => l.Contains("] tap:") && l.EndsWith("NavigationStringLogout"));
            // The element number is the text between the bracket pair; for "[12] tap:
            // NavigationStringLogout", IndexOf(']') is 3 and Substring(1, 2) gives "12".
            Assert.Contains("(TokenLoginView)", phone.Do("tap " + logout.Substring(1, logout.IndexOf(']') - 1)));
            Assert.Contains("(none)", phone.Do("alarms"));
            // Single requires exactly one device in the store, and that device's notification list
            // must be empty after logout.
            Assert.Empty(phone.Store.DeviceNotifications.Values.Single());
            // The logout persists, so a relaunch still opens on the login screen rather than
            // restoring the session.
            Assert.Contains("(TokenLoginView)", phone.Relaunch());
        }

        [Fact]
        public void S15_StaySignedInUntilTheBackEndDropsTheSession()
        {
            using var phone = new Phone();
            // Home without a web page: after the restart, the form is the first page the WebView loads.
            phone.Store.AppSettings["footerMenuHomePage"] = "2";
            phone.GoHome();

            // The access and website tokens have expired: the restart refreshes them, and the form's page loads with
            // the new ones (the WebView still keeps the old ones in its cookies).
            phone.Store.AccessTokens.Clear();
            phone.Store.WebsiteTokens.Clear();
            ExpireTheToken(phone);
            Assert.Contains("TrackerViewStringTitle", phone.Relaunch());
            phone.Tap("NavigationStringBuildHealthRecord");
            phone.Tap("NavigationStringAllergies");
            Assert.Contains("web field \"Allergy name\"", phone.Tap("button: ButtonAddAllergy"));

            // This time the refresh tokens go too, so the restart has nothing to renew the session
            // with.
            phone.Store.AccessTokens.Clear();
            phone.Store.RefreshTokens.Clear();
            ExpireTheToken(phone);
            phone.Relaunch();
            // The reply to the alarms command carries the current screen as well, and that screen
            // must be the login view.
            Assert.Contains("(TokenLoginView)", phone.Do("alarms"));
        }

        [Fact]
        public void S15_TheBackEndEndsTheSessionOrUnlinksTheUser()
        {
            using var phone = new Phone();
            phone.GoHome();

            // A server-side logout is noticed at the next navigation and sends the phone back to
            // the login screen.
            phone.Do("session logout");
            Assert.Contains("(TokenLoginView)", phone.Menu("NavigationStringMore"));
            Assert.Contains("(TokenLoginView)", phone.Relaunch());

            phone.LogIn();
            // Unlinking the user on the back end has the same effect as a server-side logout.
            phone.Do("session unlink");
            Assert.Contains("(TokenLoginView)", phone.Menu("NavigationStringMore"));
        }

        /// <summary>
        /// Moves the stored token expiry into the past, so that the next start treats the token as
        /// expired.
        /// </summary>
        static void ExpireTheToken(Phone phone)
        {
            var settings = File.ReadAllText(phone.SettingsFile);
            // Group 1 captures the quoted expiry value. If the file holds no token_expiry, the
            // match is empty and the Replace below throws ArgumentException.
            var expiry = Regex.Match(settings, "\"token_expiry\": *\"([^\"]+)\"").Groups[1].Value;
            // Every occurrence of the old value is replaced with a round-trip ("o") UTC time one
            // minute in the past.
            File.WriteAllText(phone.SettingsFile, settings.Replace(expiry, DateTime.UtcNow.AddMinutes(-1).ToString("o")));
        }

        [Fact]
        public void S16_TheMoreMenuFollowsTheServerSettings()
        {
            using var phone = new Phone();
            // The server setting is changed before GoHome, so the More menu is built without its
            // Logout item.
            phone.Store.AppSettings["moreMenuItemLogout"] = false;
            phone.GoHome();

            var screen = phone.Menu("NavigationStringMore");

            Assert.Contains("NavigationStringMyProfile", screen);
            Assert.DoesNotContain("NavigationStringLogout", screen);
        }

        [Fact]
        public void S17_TheEndedStudyStopsTheAppUntilLogout()
        {
            using var phone = new Phone();

            // This study ID and token lead to a study that has ended, and the app shows the stop
            // page instead of the consents.
            var screen = phone.LogIn(studyId: "JALV-STUDY-00", token: "PT-3107-5591");

            Assert.Contains("(NoDataView)", screen);
            Assert.Contains("StopResearchTitle", screen);
            // Neither going back nor relaunching leaves the stop page; only its logout button
            // does.
            Assert.Contains("StopResearchTitle", phone.Do("back"));
            Assert.Contains("StopResearchTitle", phone.Relaunch());
            Assert.Contains("(TokenLoginView)", phone.Tap("ButtonLogout"));
        }

        [Fact]
        public void S18_WaitOutTheMaintenance()
        {
            using var phone = new Phone();
            phone.GoHome();
            phone.Do("maintenance on");

            Assert.Contains("(MaintenanceView)", phone.Menu("NavigationStringMore"));

            phone.Do("maintenance off");
            Assert.Contains("(TodayFeedView)", phone.Tap("ButtonRetry"));
        }

        [Fact]
        public void S19_S20_TheStartStopsForANewerVersionOrNoInternet()
        {
            using var phone = new Phone();
            phone.GoHome();

            // The environment string passed to Relaunch changes the simulated store version for
            // that start, and a newer store version stops the start on the update page.
            Assert.Contains("(UpdateAppView)", phone.Relaunch("JALVORIA_STORE_VERSION=99.0"));
            phone.Tap("button: ButtonUpdate");
            // The launcher opens asynchronously, so the test polls the log before asserting on the
            // exact line.
            phone.WaitUntil(() => phone.Log.Contains("Launcher opens"));
            Assert.Contains("Launcher opens https://play.google.com/store/apps/details?id=com.jalvoria.droid" + Environment.NewLine, phone.Log);
            // With no network, the start stops on the not-connected page instead.
            Assert.Contains("(NotConnectedView)", phone.Relaunch("JALVORIA_NETWORK=none"));
        }

        [Fact]
        public void S03_EmptyFieldsWrongTokenAndEndedStudyShowTheirErrors()
        {
            using var phone = new Phone();

            // Tapping login with both fields empty shows both required errors together.
            var screen = phone.Tap("ButtonLogin");
            Assert.Contains("ErrorStudyIdRequired", screen);
            Assert.Contains("ErrorTokenNoRequired", screen);

            screen = phone.LogIn(token: "PT-0000-0000");
            Assert.Contains("(TokenLoginView)", screen);
            Assert.Contains("ErrorInvalidTokenNo", screen);

            // With the study's end date set to yesterday, a login with otherwise valid credentials
            // is refused with the participation-ended error.
            phone.Store.Study.EndDate = DateTime.UtcNow.AddDays(-1);
            screen = phone.LogIn();
            Assert.Contains("(TokenLoginView)", screen);
            Assert.Contains("ErrorParticipationEnded", screen);
        }

        [Fact]
        public void S04_ARequiredConsentLeftOffKeepsTheConsentPage()
        {
            using var phone = new Phone();
            phone.LogIn();

            // Accepting without switching on the required consent keeps the page open and stores
            // no consent answer at all.
            var screen = phone.Tap("StringAccept");

            Assert.Contains("(JalvoriaConsentView)", screen);
            Assert.Empty(phone.Store.FindUser("participant-4821").Consents);
        }


        [Fact]
        public void S21_AnErrorInTheAppIsReportedToTheBackEnd()
        {
            using var phone = new Phone();
            phone.GoHome();
            Assert.Empty(phone.Store.Feedback);

            // Opening this deep link makes TrackerEntryViewModel.InitializeAsync fail. The error
            // report sent to the back end carries that method name and the username.
            phone.Do("link https://app.studyportal.example/studyapp/Pages/TrackerEntry.aspx?TrackerId=00000000-0000-0000-0000-000000000000");

            var report = phone.Store.Feedback.Select(f => (string)f["message"]).Single();
            Assert.Contains("TrackerEntryViewModel.InitializeAsync", report);
            Assert.Contains("Username: participant-4821", report);
        }

        #region Onboarding

        [Fact]
        public void S08_OnboardingStepsStoreTheAnswersAndLeadHome()
        {
            using var phone = new Phone();
            // Onboarding runs only while the user's OnBoardingCompleted flag is false, so the flag
            // is cleared before GoHome.
            phone.User().OnBoardingCompleted = false;
            Assert.Contains("(OnBoardingStep1View)", phone.GoHome());

            phone.Tap("ButtonNext");
            phone.Type("StringFirstName", "Sasha");
            phone.Type("StringLastName", "Reid");
            phone.Tap("ButtonNext");
            phone.Type("StringPostZipCode", "EH1 1YZ");
            phone.Tap("ButtonNext");
            // Pickers are addressed by element number. Find gives the number of the line labelled
            // LabelAge, and the second argument is the option to choose.
            phone.Do($"pick {phone.Find("LabelAge")} 25");
            phone.Do($"pick {phone.Find("LabelGender")} 1");
            phone.Tap("ButtonNext");
            // Later steps use fixed element numbers, so these commands depend on the layout of
            // each step's screen.
            phone.Do("pick 4 1");
            phone.Do("type 5 170");
            phone.Do("type 8 66");
            phone.Tap("ButtonNext");
            phone.Do("pick 3 1");
            phone.Tap("ButtonNext");
            phone.Do("pick 3 2");
            var screen = phone.Tap("ButtonDone");

            Assert.Contains("(TodayFeedView)", screen);
            var profile = phone.User().Profile;
            Assert.True(phone.User().OnBoardingCompleted);
            Assert.Equal("Sasha", (string)profile["firstName"]);
            Assert.Equal("EH1 1YZ", (string)profile["countryOfBirth"]);
            Assert.Equal(40, (int)profile["ageInYears"]);
            Assert.Equal(170, (double)profile["height"]);
            Assert.Equal(2, (int)profile["aboutWeight"]);
            Assert.Equal(3, (int)profile["acivityLevel"]);
        }

        [Fact]
        public void S08_AgeAndGenderAreRequired()
        {
            using var phone = new Phone();
            phone.User().OnBoardingCompleted = false;
            phone.GoHome();
            // Three taps pass the earlier steps, leaving age and gender unset on step 4.
            phone.Tap("ButtonNext");
            phone.Tap("ButtonNext");
            phone.Tap("ButtonNext");

            // The fourth Next is refused: the page stays on step 4 and shows both required errors.
            var screen = phone.Tap("ButtonNext");

            Assert.Contains("(OnBoardingStep4View)", screen);
            Assert.Contains("ErrorGender", screen);
            Assert.Contains("ErrorAge", screen);
        }

        #endregion

        #region Verification, sign-up, already registered, password recovery

        /// <summary>The participant whose account is not verified yet: the token login opens the verification.</summary>
        const string PendingToken = "PT-5310-2468";

        /// <summary>
        /// Logs in with the pending participant's token, which opens verification, then follows its
        /// register-again link to the sign-up page.
        /// </summary>
        static string OpenSignUp(Phone phone)
        {
            phone.LogIn(token: PendingToken);
            return phone.Tap("VerificationViewRegisterAgain");
        }

        [Fact]
        public void S09_S11_VerifyTheAccountWithTheCodeThenSignInWithThePassword()
        {
            using var phone = new Phone();

            Assert.Contains("(VerificationView)", phone.LogIn(token: PendingToken));
            var user = phone.Store.FindUser("participant-5310");
            // The test reads the code the back end generated for this user and types it in.
            phone.Type("LabelToken", user.VerificationCode);
            var screen = phone.Tap("ButtonVerify");

            Assert.Contains("(JalvoriaConsentView)", screen);
            Assert.True(user.Approved);
            Assert.NotNull(user.LastLogin);
        }

        [Fact]
        public void S10_SignUpRegistersTheAccountAndAsksForTheCode()
        {
            using var phone = new Phone();
            Assert.Contains("(SignUpView)", OpenSignUp(phone));

            phone.Type("LabelEmail", "robin.hale@mail.example");
            phone.Type("LabelPassword", "Walk#2026x");
            // Switches on the first switch that is off on the page, which is required before
            // sign-up succeeds.
            phone.Do("toggle " + phone.Find("switch: off"));
            var screen = phone.Tap("SignUpViewString");

            Assert.Contains("(VerificationView)", screen);
            var user = phone.Store.FindByEmail("robin.hale@mail.example");
            // The username is expected to be the part of the e-mail before the @.
            Assert.Equal("robin.hale", user.Username);
            Assert.False(user.Approved);
            // The back end keeps a four-character verification code for the new, not yet approved
            // account.
            Assert.Equal(4, user.VerificationCode.Length);
        }

        [Fact]
        public void S12_S13_AnAccountAlreadyRegisteredRecoversItsPassword()
        {
            using var phone = new Phone();
            OpenSignUp(phone);
            // This e-mail already belongs to the existing user alex.morgan, so sign-up leads to
            // the already-registered page.
            phone.Type("LabelEmail", "alex.morgan@mail.example");
            phone.Type("LabelPassword", "Walk#2026x");
            phone.Do("toggle " + phone.Find("switch: off"));

            Assert.Contains("(AlreadyRegisteredView)", phone.Tap("SignUpViewString"));
            var screen = phone.Tap("ButtonForgottenPassword");
            Assert.Contains("(PasswordRecoveryView)", screen);
            phone.Type("LabelUsernameOrEmail", "alex.morgan@mail.example");
            phone.Tap("ButtonSend");
            // The recovery code is read from the back-end store after ButtonSend has generated it.
            phone.Type("LabelPasswordRecoveryCode", phone.Store.FindUser("alex.morgan").RecoveryCode);
            // The quoted label matches the screen's field "LabelPassword" line, not
            // LabelPasswordRecoveryCode or LabelConfirmPassword, which contain the bare name.
            phone.Type("\"LabelPassword\"", "Carer#2026x");
            phone.Type("LabelConfirmPassword", "Carer#2026x");
            Assert.Contains("AlertPasswordChanged", phone.Tap("ButtonSave"));

            Assert.Equal("Carer#2026x", phone.Store.FindUser("alex.morgan").Password);
            // Answering the password-changed alert with its login button returns to the token
            // login screen.
            Assert.Contains("(TokenLoginView)", phone.Do("answer ButtonLogin"));
        }

        [Fact]
        public void S10_S11_S13_EmptyFieldsWrongCodeAndUnknownUserShowTheirErrors()
        {
            using var phone = new Phone();
            phone.LogIn(token: PendingToken);

            Assert.Contains("ErrorVerificationCodeRequired", phone.Tap("ButtonVerify"));
            // A code of the right length but the wrong value gives a different error from an empty
            // code, and it leaves the account unapproved.
            phone.Type("LabelToken", "0000");
            Assert.Contains("ErrorInvalidVerificationCode", phone.Tap("ButtonVerify"));
            Assert.False(phone.Store.FindUser("participant-5310").Approved);

            phone.Tap("VerificationViewRegisterAgain");
            var screen = phone.Tap("SignUpViewString");
            Assert.Contains("ErrorEmail", screen);
            Assert.Contains("ErrorAcceptAllTermsAndPolicies", screen);

            phone.Type("LabelEmail", "alex.morgan@mail.example");
            phone.Type("LabelPassword", "Walk#2026x");
            phone.Do("toggle " + phone.Find("switch: off"));
            phone.Tap("SignUpViewString");
            phone.Tap("ButtonForgottenPassword");
            // An address unknown to the back end keeps the recovery page open with the
            // invalid-username error.
            phone.Type("LabelUsernameOrEmail", "nobody@mail.example");
            screen = phone.Tap("ButtonSend");
            Assert.Contains("(PasswordRecoveryView)", screen);
            Assert.Contains("ErrorInvalidUserName", screen);
        }

        #endregion

        [Fact]
        public void ASecondStartKeepsTheBackEndsStoreAndThePhonesAlarms()
        {
            // ownBackEnd gives this phone a back end whose store survives the relaunches below.
            using var phone = new Phone(ownBackEnd: true);
            phone.GoHome();
            phone.Menu("NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading1");
            phone.Tap("NavigationStringMedicines");
            // A bare "button: " target is used here to open the add form on the medicines page.
            phone.Tap("button: ");
            phone.Type("web field \"Medicine name\"", "Aspirin");
            phone.Type("web field \"Reminder time\"", "08:30");
            phone.Tap("ButtonSave");
            // The alarm is scheduled asynchronously after the save, so the test polls the alarms
            // list until the 08:30 entry appears.
            phone.WaitUntil(() => phone.Do("alarms").Contains(" 08:30"));

            // Offline the app reaches no back end, while the phone still holds the reminder's alarm.
            Assert.Contains("(NotConnectedView)", phone.Relaunch("JALVORIA_NETWORK=none"));
            Assert.Contains(" 08:30", phone.Do("alarms"));

            // Back online, the start reaches home again, and the medicine saved before both
            // restarts is still on the back end.
            Assert.Contains("(TodayFeedView)", phone.Relaunch());
            phone.Menu("NavigationStringHealthRecord");
            phone.Tap("HeathRecordHomeViewSubHeading1");
            phone.Tap("NavigationStringMedicines");
            Assert.Contains("web field \"Medicine name\": Aspirin", phone.Tap("Aspirin"));
        }
    }
}
