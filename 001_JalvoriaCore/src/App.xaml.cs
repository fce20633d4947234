/*
 * Sets up and runs the Xamarin.Forms application object. The constructor does its setup in a fixed
 * order: it loads the XAML, prepares the flow list control, adds the string resources, registers
 * services through ViewModelLocator, builds the UIData tables and sets the Android keyboard mode.
 * OnStart starts AppCenter analytics and crash reporting, and it builds the first navigation stack
 * only if no main page exists yet. OnSleep and OnResume share Settings.AppBackgroundStateDuration
 * as a timestamp, so a sub account that was away for more than 30 minutes is shown a carer-mode
 * reminder. OnAppLinkRequestReceived turns an incoming link into a chain of navigation calls,
 * chosen by matching the link's lowercased path and query, and sets the static IsReferralLink flag
 * for every recognised link. Services are resolved from ViewModelLocator only after InitApp has
 * registered them.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Constants;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Viewer;
using Jalvoria.Core.Views.Navigation;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class App
    {
        #region Properties

        public static MasterDetailPage MasterDetailPage;

        public const string NotificationReceivedKey = "NotificationReceived";

        public bool UseMockServices { get; set; }
        public static double DisplayScreenWidth { get; set; }
        public static double DisplayScreenHeight { get; set; }
        public static double DisplayScaleFactor { get; set; }

        /// <summary>
        /// Set to true by OnAppLinkRequestReceived for every recognised link, including the
        /// registration link that navigates nowhere. Nothing in this class sets it back to false,
        /// and an unrecognised link leaves it as it was.
        /// </summary>
        public static bool IsReferralLink { get; set; }

        #endregion

        #region Initialization

        /// <summary>
        /// The steps run in a fixed order. InitializeComponent loads the XAML resource dictionary
        /// first, so the string resource entry added after it goes into the loaded Resources.
        /// InitApp registers services before the UIData tables are built and before any lifecycle
        /// override resolves a service.
        /// </summary>
        public App()
        {
            InitializeComponent();

            // FlowListView.Init is the library's setup call and runs before any page containing a
            // flow list view is created.
            DLToolkit.Forms.Controls.FlowListView.Init();

            // Stores an AppResources instance under the key DefaultStringResources, so XAML can
            // reach the localized strings through that resource key.
            Resources["DefaultStringResources"] = new AppResources();

            InitApp();

            UIData.Initialize();

            UIDataDefinition.Initialize();

            // Android platform-specific setting: the window resizes, rather than pans, when the
            // soft keyboard opens, so focused inputs low on a page stay in view. On other
            // platforms the setting has no effect.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
        }

        /// <summary>
        /// Copies the mock flag from Settings onto this instance and the base URL onto the
        /// GlobalSetting singleton before calling RegisterDependencies, so anything created during
        /// registration already finds the endpoint set.
        /// </summary>
        void InitApp()
        {
            UseMockServices = Settings.UseMocks;
            GlobalSetting.Instance.BaseEndpoint = Settings.UrlBase;

            // The mock flag is handed to the locator, and the choice of which service
            // implementations to register is made there.
            ViewModelLocator.RegisterDependencies(UseMockServices);
        }

        /// <summary>
        /// Resolves the navigation service registered by InitApp and returns its InitializeAsync
        /// task without awaiting it, leaving the caller to await it and to catch its failures.
        /// </summary>
        Task InitNavigation()
        {
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
            return navigationService.InitializeAsync();

        }

        /// <summary>
        /// Creates a new RootView on every call with sayWelcome set to true; no instance is cached.
        /// </summary>
        public static Page GetMainPage()
        {
            return new RootView(sayWelcome: true);
        }

        #endregion

        #region Application Lifecycle
        /// <summary>
        /// This is an async void override, so an exception escaping it could not be observed by any
        /// caller. The navigation start-up is therefore wrapped in try/catch and failures are
        /// written to the event log. AppCenter is started before the try block, outside that
        /// handling.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            // The key string holds one entry per platform separated by semicolons, and the two
            // type arguments enable the Analytics and Crashes modules.
            AppCenter.Start("ios={ios-app-secret};" +
                            "android={android-app-secret};", typeof(Analytics), typeof(Crashes));
            try
            {
                // The flag is raised before navigation starts, so code running while the first
                // pages load can read it.
                GlobalSetting.IsStartOnLoadSync = true;
                // Navigation is built only when there is no main page yet; if a page already
                // exists, the existing stack is kept.
                if (Current.MainPage == null)
                {
                    await InitNavigation();
                }
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is logged with Error severity.
                // The exception is not rethrown, so the method carries on after the catch.
                await EventLogHelper.LogEvent($"App.xaml.cs - OnStart ", ex.ToString(), EventLogSeverity.Error);
            }
            base.OnResume();
        }

        /// <summary>
        /// The background timestamp is stored only while Settings.SubUsername is not empty. For
        /// other sessions the stored value is left untouched, so OnResume's reminder check sees no
        /// new stamp.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
            if (!string.IsNullOrEmpty(Settings.SubUsername))
            {
                Settings.AppBackgroundStateDuration = DateTime.UtcNow;
            }
        }

        protected override async void OnResume()
        {
            // DateTimeUtility.MinDate marks "no timestamp"; any other value is the UTC time that
            // OnSleep stored.
            if (Settings.AppBackgroundStateDuration != DateTimeUtility.MinDate)
            {
                var time = DateTime.UtcNow - Settings.AppBackgroundStateDuration;
                // Strictly more than 30 minutes is needed. A sleep at 10:00 UTC and a resume at
                // 10:45 gives 45 minutes and shows the reminder, while a resume at exactly 10:30
                // does not. Below the limit the timestamp is kept until OnSleep stores a newer
                // one.
                if (time.TotalMinutes > 30)
                {
                    // The reminder also needs SubUsername to be non-empty at resume time. The
                    // timestamp is cleared below whether or not the reminder was shown.
                    if (!string.IsNullOrEmpty(Settings.SubUsername))
                    {
                        // The string is passed as the navigation parameter of CarerModeViewModel,
                        // which opens modally above the current page.
                        await ViewModelLocator.Resolve<INavigationService>().NavigateToModalAsync<ViewModels.CircleOfCare.CarerModeViewModel>("IsSubAccountCarerModeReminderPage");
                    }

                    // Resetting to MinDate means the next resume does not show the reminder again
                    // unless OnSleep records a new time.
                    Settings.AppBackgroundStateDuration = DateTimeUtility.MinDate;
                }
            }

            // Handle when your app resumes
            base.OnResume();
            // Re-applies the status bar colour from the PrimaryBackgroundColor application
            // resource after each resume. The value is cast directly, so the resource has to hold
            // a Color.
            ThemeHelper.CheckStatusBarColour((Color)Current.Resources["PrimaryBackgroundColor"]);
        }

        #endregion

        #region Universal links

        /// <summary>
        /// Routes a universal link to app pages. The path and query are lowercased once, and each
        /// pattern is lowercased with ToLower before a Contains test, so matching ignores case and
        /// a pattern may appear anywhere in the text. Branches are tried top to bottom and the
        /// first match wins, so a longer pattern must stay above any shorter one contained in it,
        /// such as the Viewer link with ViewId above the plain Viewer link. A link that matches
        /// nothing leaves navigation and IsReferralLink unchanged.
        /// </summary>
        protected override async void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

            // PathAndQuery drops the scheme and host, so only text such as /pages/tracker.aspx?x=1
            // is tested. Query values read from this string are lowercased too.
            string query = uri.PathAndQuery.ToLower();

            var navigationService = ViewModelLocator.Resolve<INavigationService>();

            // When the link started the app there is no main page yet. Navigation is initialized
            // here first, then a fixed one-second pause runs before any route pushes pages.
            if (Current.MainPage == null)
            {
                await navigationService.InitializeAsync();
                await Task.Delay(1000);
            }

            // Journals
            if (query.Contains("/Pages/HealthRecord/Journal.aspx".ToLower()))
            {
                // Health record routes share one shape: they open HealthRecordHomeViewModel with
                // true, then push ManageHealthRecordViewModel and the requested list page above
                // it, leaving the list page on top.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<JournalListViewModel>();
            }
            // Appointments
            else if (query.Contains("/Pages/HealthRecord/Appointments.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AppointmentsListViewModel>();
            }
            // Conditions
            else if (query.Contains("/Pages/HealthRecord/Conditions.aspx".ToLower()))
            {
                IsReferralLink = true;
                // Conditions and Medicines are the only health record routes that check whether
                // the health record section is available. When it is not, the list page is opened
                // directly with true instead of being stacked on the health record pages.
                if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
                {
                    await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await navigationService.NavigateToAsync<ConditionsListViewModel>();
                }
                else
                {
                    await navigationService.NavigateToAsync<ConditionsListViewModel>(true);
                }
            }
            // Symptoms
            else if (query.Contains("/Pages/HealthRecord/Symptoms.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<SymptomsListViewModel>();
            }
            // Medicines
            else if (query.Contains("/Pages/HealthRecord/Medicines.aspx".ToLower()))
            {
                IsReferralLink = true;
                if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
                {
                    await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await navigationService.NavigateToAsync<MedicinesListViewModel>();
                }
                else
                {
                    await navigationService.NavigateToAsync<MedicinesListViewModel>(true);
                }
            }
            // Side Effects
            else if (query.Contains("/Pages/HealthRecord/SideEffects.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<SideEffectsListViewModel>();
            }
            // Allergies
            else if (query.Contains("/Pages/HealthRecord/Allergies.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AllergiesListViewModel>();
            }
            // Immunisations
            else if (query.Contains("/Pages/HealthRecord/Immunisations.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ImmunisationsListViewModel>();
            }
            // Procedures
            else if (query.Contains("/Pages/HealthRecord/Procedures.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ProceduresListViewModel>();
            }
            // Observations
            else if (query.Contains("/Pages/HealthRecord/Observations.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ObservationsListViewModel>();
            }
            // Labresults
            else if (query.Contains("/Pages/HealthRecord/LabResults.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<LabTestViewModel>();
            }
            // Family History
            else if (query.Contains("/Pages/HealthRecord/FamilyHistory.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<FamilyHistoryListViewModel>();
            }
            // File Vault
            else if (query.Contains("/Pages/HealthRecord/FileVault.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<FileVaultListViewModel>();
            }
            // My views - Shared view
            else if (query.Contains("/Pages/HealthRecord/MyViews.aspx".ToLower()))
            {
                // Shared views skip the manage page, and the sharing page goes straight above the
                // record home.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<HealthRecordSharingViewModel>();
            }
            else if (query.Contains("/Pages/HealthRecord/View.aspx".ToLower()))
            {
                // The record detail page opens modally above the record home rather than being
                // pushed.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToModalAsync<HealthRecordDetailViewModel>();
            }
            else if (query.Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
            {
                // Unlike the other routes, this parameter is rebuilt from
                // GlobalSetting.WebsiteUrl, the fixed viewer path and uri.Query, which is the
                // original query with its case kept. A link ending in ?ViewId=AbC gives WebsiteUrl
                // + "/Pages/Viewer/View.aspx?ViewId=AbC".
                IsReferralLink = true;
                await navigationService.NavigateToAsync<CircleOfCareHomeViewModel>(true);
                await navigationService.NavigateToAsync<SharedHealthRecordListViewModel>();
                await navigationService.NavigateToAsync<SharedHealthRecordViewModel>(GlobalSetting.WebsiteUrl + "/Pages/Viewer/View.aspx" + uri.Query);
            }
            else if (query.Contains("/Pages/Viewer/View.aspx?ViewId={id}&UserName={username}&skemid={skemid}".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<CircleOfCareHomeViewModel>(true);
                await navigationService.NavigateToAsync<SharedHealthRecordListViewModel>();
                await navigationService.NavigateToAsync<SharedHealthRecordViewModel>(query);
            }
            else if (query.Contains("/Pages/Viewer/View.aspx".ToLower()))
            {
                // A viewer link without a ViewId opens the shared record list only.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<CircleOfCareHomeViewModel>(true);
                await navigationService.NavigateToAsync<SharedHealthRecordListViewModel>();
            }
            // Registration - avoid going to detail when clicking register
            else if (query.Contains("/Membership/Register.aspx".ToLower()))
            {
                // Only the flag is set and no navigation call runs, so the current page stays on
                // screen.
                IsReferralLink = true;
            }
            // Messages
            else if (query.Contains("/Pages/SocialNetworking/Messages.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                string msgId = GenericHelper.GetQueryStringParam(query, "msg");
                string isNewMsg = GenericHelper.GetQueryStringParam(query, "new");
                string messageToUsername = GenericHelper.GetQueryStringParam(query, "user");
                // A msg value takes precedence: msg=42 opens the inbox modal with "id=42". With no
                // msg value, the inbox receives the user value exactly as the helper returned it.
                if (!string.IsNullOrWhiteSpace(msgId))
                {
                    await navigationService.NavigateToModalAsync<InboxViewModel>("id=" + msgId);
                }
                else
                {
                    await navigationService.NavigateToModalAsync<InboxViewModel>(messageToUsername);
                }
            }
            // Profile
            else if (query.Contains("/profile/".ToLower()))
            {
                IsReferralLink = true;
                // The username is whatever follows the first /profile/, with backslashes and
                // slashes removed, so /profile/jane/ gives jane. Because the query was lowercased,
                // the name is lowercase too.
                string username = query.Substring(query.IndexOf("/profile/") + "/profile/".Length)
                                        .Replace("\\", string.Empty)
                                        .Replace("/", string.Empty)
                                        .Replace("/", string.Empty);

                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);

                // A name equal to the parent or sub account username opens MyProfileViewModel
                // without a parameter. Any other name opens the friends page and then that user's
                // profile above it.
                if (username == Settings.ParentUsername || username == Settings.SubUsername)
                {
                    await navigationService.NavigateToModalAsync<MyProfileViewModel>();
                }
                else
                {
                    await navigationService.NavigateToModalAsync<FriendsViewModel>();
                    await navigationService.NavigateToModalAsync<MyProfileViewModel>(username);
                }
            }
            // Sub-member accounts
            else if (query.Contains("/Pages/ManageSubAccounts.aspx".ToLower()))
            {
                // Sub account management opens the contributing page above the circle of care
                // home.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<CircleOfCareHomeViewModel>(true);
                await navigationService.NavigateToAsync<ContributingViewModel>();
            }
            // Manage Email Settings
            else if (query.Contains("Pages/ManageEmailSettings.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                // Email settings open modally above the more menu.
                await navigationService.NavigateToModalAsync<EmailSettingViewModel>();
            }
            // Manage Friends / Friend Requests
            // Confirm request is not implemented in the app, open friends screen instead
            else if (query.Contains("/RequestConfirmation/FriendRequest/".ToLower()))
            {
                // Nothing is read from the link, so the request it names is not acted on; the
                // friends page opens instead.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                await navigationService.NavigateToModalAsync<FriendsViewModel>();
            }
            // Manage My Profile
            else if (query.Contains("/post/".ToLower()))
            {
                // No post id is read, and the link opens MyProfileViewModel without a parameter.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                await navigationService.NavigateToModalAsync<MyProfileViewModel>();
            }
            // HealthTopics
            else if (query.Contains("/dtopic/".ToLower()))
            {
                IsReferralLink = true;
                // GroupId and dmsgId are looked up in the lowercased query, and only the group id
                // is passed on to the community page.
                string groupId = GenericHelper.GetQueryStringParam(query, "GroupId");
                string discussionId = GenericHelper.GetQueryStringParam(query, "dmsgId");

                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                await navigationService.NavigateToModalAsync<CommunitiesViewModel>();

                // The group id is formatted as a query string, so a group id of 7 gives
                // "?GroupId=7". The community page then opens by type as a modal above the
                // communities list.
                var param = $"?GroupId={groupId}";
                await navigationService.NavigateToModalByType(typeof(CommunityViewModel), param);
            }
            // Manage My Privacy
            else if (query.Contains("/Pages/ManagePrivacySettings.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<MoreMenuViewModel>(true);
                // Privacy settings are pushed above the more menu, whereas every other more-menu
                // route here opens its page modally.
                await navigationService.NavigateToAsync<PrivacySettingViewModel>();
            }
            // My Dashboard
            else if (query.Contains("/Pages/MyCharts.aspx".ToLower()))
            {
                // Dashboard routes open the insights home with true and push the dashboard above
                // it.
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
            }
            else if (query.Contains("/Pages/Charts/PeriodChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                // Each chart link then opens MyHealthTabbedViewModel modally, passing that chart's
                // own fixed identifier string as the parameter.
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("07EFACFE-E246-460C-9C40-A7012E56B0A1");
            }
            else if (query.Contains("/Pages/Charts/QOLChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("4994FC58-8F2C-4FA4-9898-D1D40E62321B");
            }
            else if (query.Contains("/Pages/Charts/ActiviesChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("A19B68EC-BA55-4E82-88A1-F46632A0F34C");
            }
            else if (query.Contains("/Pages/Charts/WeightChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("F1ED36A6-A291-403A-8FF5-9914624D2116");
            }
            else if (query.Contains("/Pages/Charts/CaloriesChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("87CF7853-B0AA-49C1-A78D-7B2C521C3F41");
            }
            else if (query.Contains("/Pages/Charts/NutritionChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("1525F502-437A-4A3E-B278-C818831ED2B6");
            }
            else if (query.Contains("/Pages/Charts/SleepChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("17F4A75B-3E3A-4DCD-8740-B461053CDE6C");
            }
            else if (query.Contains("/Pages/Charts/BloodPressureChart.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<InsightsHomeViewModel>(true);
                await navigationService.NavigateToAsync<DashboardViewModel>();
                await navigationService.NavigateToModalAsync<MyHealthTabbedViewModel>("E1918208-110B-474E-BD1B-52319FA68CC5");
            }
            // My Tracker
            else if (query.Contains("/Pages/Tracker.aspx".ToLower()))
            {
                IsReferralLink = true;
                // The tracker page is opened with true, and this route places no page beneath it.
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
            }
            else if (query.Contains("/Pages/TrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                // The TrackerId value from the link is passed to the entry modal unchanged; if the
                // link carries none, the modal gets whatever the helper returned for a missing
                // key.
                string trackerId = GenericHelper.GetQueryStringParam(query, "TrackerId");
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>(trackerId);
            }
            else if (query.Contains("/Pages/SymptomTrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                // The typed tracker entry links read nothing from the query and pass a fixed id
                // string to the entry modal instead.
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>("2");
            }
            else if (query.Contains("/Pages/TreatmentTrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>("5");
            }
            else if (query.Contains("/Pages/ConditionTrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>("4");
            }
            else if (query.Contains("/Pages/AllergyTrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>("1");
            }
            else if (query.Contains("/Pages/SideEffectTrackerEntry.aspx".ToLower()))
            {
                IsReferralLink = true;
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService.NavigateToModalAsync<TrackerEntryViewModel>("3");
            }
        }
        #endregion
    }
}
