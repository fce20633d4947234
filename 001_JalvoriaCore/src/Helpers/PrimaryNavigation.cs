/*
 * Navigation targets, each with an explicit number; a blank line separates each group of related
 * targets.
 */
namespace Jalvoria.Core.Helpers
{
    public enum PrimaryNavigation
    {
        Timeline = 1,
        Trackers = 2,
        HealthRecord = 3,
        CircleOfCare = 4,
        Insights = 5,
        MyHealth = 6,
        Communities = 7,
        LatestNews = 8,
        Journal = 9,
        Blank = 10,

        /// <summary>
        /// Menu, shell and session targets follow the main section pages.
        /// </summary>
        BurgerMenu = 11,
        MorePage = 12,
        TemplateDashboard = 13,
        Logout = 14,
        CustomLink = 15,

        /// <summary>
        /// Profile, account, settings and legal pages; numbers skip 20 and 27, so casting either
        /// int gives an unnamed value, which Enum.IsDefined detects.
        /// </summary>
        MyProfile = 16,
        EditProfile = 17,
        Inbox = 18,
        Friends = 19,
        ChangePassword = 21,
        EmailSettings = 22,
        PrivacySettings = 23,
        ManagePrivacy = 24,
        MyData = 25,
        ResetReminders = 26,
        Disclaimer = 28,
        Help = 29,
        TermsOfUse = 30,
        PrivacyPolicy = 31,
        Login = 32,

        /// <summary>
        /// Daily view, reminder and plan targets.
        /// </summary>
        Today = 33,
        MyReminders = 34,
        SubscriptionPlan = 35,

        /// <summary>
        /// Health record sections, one target per kind of record entry.
        /// </summary>
        Conditions = 36,
        Medicines = 37,
        Appointments = 38,
        Allergies = 39,
        SideEffects = 40,
        Symptoms = 41,
        Immunisations = 42,
        Procedures = 43,
        LabTests = 44,
        Observations = 45,
        FamilyHistory = 46,
        PersonalInfo = 47,

        /// <summary>
        /// Targets for building and viewing the record and for entering tracker data.
        /// </summary>
        BuildHealthRecord = 48,
        ViewHealthRecord = 49,
        TrackerEntry = 50
    }
}
