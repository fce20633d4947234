/*
 * Supplies the fixed menu layouts for one app setup by overriding AppMenu's four builders: main,
 * profile, health record and about-us. Each builder allocates and returns a new list of
 * UIDataCategory objects, so a caller can change what it gets without affecting the next call.
 * Names come from AppResources, colours from UIDataDefinition and images from
 * UIData.DashboardImagesList, so all three must be ready before any builder runs. Only
 * CreateHealthRecordMenu takes input, and the class keeps no instance state of its own.
 */
using System.Collections.Generic;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Views.About;
using Jalvoria.Core.Views.Help;
using Jalvoria.Core.Views.Profile;
using Xamarin.Forms;
namespace Jalvoria.Core.Helpers.Menu
{
    /// <summary>
    /// Holds no fields, so an instance can be created at any time and its builders called in any
    /// order or repeatedly.
    /// </summary>
    public class TORMETOMenu : AppMenu
    {
        /// <summary>
        /// Builds three categories with Ids 0, 1 and 2, all sharing the main menu colour and
        /// differing in name, background image, icon glyph and items. Item targets mix view types
        /// (EditPasswordView, LogoutView) with view model types (HomeMenuViewModel,
        /// MyNotificationsViewModel), so whatever consumes the typeof values has to accept both
        /// kinds. The reset-reminders item targets HomeMenuViewModel and passes more constructor
        /// arguments than the others, ending with the string "ResetReminders".
        /// </summary>
        public override List<UIDataCategory> CreateMainMenu()
        {
            // The Badge values here (2, 2 and 5) are literals set apart from the item lists; the
            // settings group holds five items and the support group three, so adding or removing
            // an item leaves its badge unchanged.
            return new List<UIDataCategory>
            {
                new UIDataCategory
                {
                    // The home category holds a single item whose image index (6) and glyph repeat
                    // the category's own. Indexes 1 to 6 of DashboardImagesList are used across
                    // this file, so the list needs at least seven entries or building any menu
                    // fails at the index.
                    Id = 0,
                    Name = AppResources.NavigationStringHome,
                    BackgroundColor = Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage = UIData.DashboardImagesList[6],
                    Icon = "\uebad",
                    Badge = 2,
                    UIDataList = new List<UIDataItem>
                    {
                        new UIDataItem(AppResources.NavigationMainMenu, typeof(TORMETOHomeMenuViewModel), UIData.DashboardImagesList[6],"\uebad"),

                    }
                },
                  new UIDataCategory
                {
                    Id = 1,
                    Name = AppResources.TORMETONavigationSettings,
                    BackgroundColor = Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage = UIData.DashboardImagesList[4],
                    Icon = "\ue24d",
                    Badge = 2,

                    UIDataList = new List<UIDataItem>
                    {
                         new UIDataItem(AppResources.NavigationStringPassword,typeof(EditPasswordView),UIData.DashboardImagesList[5],"\uebb9"),
                        new UIDataItem(AppResources.NavigationStringManagePrivacy, typeof(PrivacyComplianceView),UIData.DashboardImagesList[5],"\uEBA8"),
                        new UIDataItem(AppResources.NavigationStringLogout,typeof(LogoutView),UIData.DashboardImagesList[5],"\uebb0"),
                        new UIDataItem(AppResources.NavigationStringResetReminders,typeof(HomeMenuViewModel),UIData.DashboardImagesList[5],"\uea47",true,false,false, null,"ResetReminders"),
                        new UIDataItem(AppResources.NavigationStringMyReminders, typeof(MyNotificationsViewModel), UIData.DashboardImagesList[5], "\uebc3", true),

                    }
                },

                new UIDataCategory
                {
                    Id = 2,
                    Name = AppResources.TORMETONavigationSupport,
                    BackgroundColor = Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage = UIData.DashboardImagesList[3],
                    Badge = 5,
                    Icon = "\ue871",
                    UIDataList = new List<UIDataItem>
                    {
                         new UIDataItem(AppResources.NavigationStringHelp, typeof(HelpView),UIData.DashboardImagesList[1],"\uebb2"),
                         new UIDataItem(AppResources.NavigationStringDisclaimer, typeof(DisclaimerView),UIData.DashboardImagesList[5],"\uea47"),
                         new UIDataItem(AppResources.StringPoweredBy, typeof(PoweredByView),UIData.DashboardImagesList[5],"\ueb20"),

                    }
                }
            };
        }

        /// <summary>
        /// Returns one category, Id 0, with eight items. The first two, switch profile and logout,
        /// use the short constructor; the other six pass an extra true. The password,
        /// manage-privacy and logout items reuse the same target types and glyphs as the settings
        /// group of the main menu.
        /// </summary>
        public override List<UIDataCategory> CreateProfileMenu()
        {
            // The result always has exactly one element, so a consumer that pages through
            // categories sees a single group here.
            return new List<UIDataCategory>
            {
                new UIDataCategory
                {
                    // Badge is the literal 2 and does not follow the eight items listed below.
                    Id = 0,
                    Name = AppResources.NavigationStringProfile,
                    BackgroundColor = Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage = UIData.DashboardImagesList[5],
                    Badge = 2,
                    Icon = "\ue897",
                    UIDataList = new List<UIDataItem>
                    {
                        new UIDataItem(AppResources.NavigationStringSwitchProfile,typeof(SwitchProfileView),UIData.DashboardImagesList[5],"\uEB88"),
                        new UIDataItem(AppResources.NavigationStringLogout,typeof(LogoutView),UIData.DashboardImagesList[5],"\uebb0"),

                        new UIDataItem(AppResources.NavigationStringEditProfile, typeof(EditProfileView),UIData.DashboardImagesList[5],"\uEBB8",true),
                        new UIDataItem(AppResources.NavigationStringPassword,typeof(EditPasswordView),UIData.DashboardImagesList[5],"\uebb9",true),

                        new UIDataItem(AppResources.NavigationStringEmailSettings, typeof(EmailSettingView),UIData.DashboardImagesList[5],"\ueaf4",true),
                        new UIDataItem(AppResources.NavigationStringPrivacySettings, typeof(PrivacySettingView),UIData.DashboardImagesList[5],"\uebae",true),
                        new UIDataItem(AppResources.NavigationStringManagePrivacy, typeof(PrivacyComplianceView),UIData.DashboardImagesList[5],"\uEBA8",true),
                        new UIDataItem(AppResources.NavigationStringMyData, typeof(MyDataView),UIData.DashboardImagesList[5],"\uebb1",true),

                    }
                }
            };
        }

        /// <summary>
        /// Builds thirteen categories, one per record kind, and copies each kind's number from
        /// counts into its badge. counts must not be null, since every badge after Basics reads a
        /// property from it and a null argument throws NullReferenceException before the list is
        /// returned. ColorsPalette is read at indexes 0 to 12 in list order, so it needs at least
        /// thirteen entries.
        /// </summary>
        public override List<UIDataCategory> CreateHealthRecordMenu(HealthRecordCount counts)
        {


            // Basics is the only category with BadgeVisible false and a fixed badge of 0; the
            // other twelve show their count, for example a Medicines count of 4 gives Badge 4 with
            // the badge shown. No category here sets UIDataList, unlike the main and profile
            // menus.
            return new List<UIDataCategory>
            {

                 new UIDataCategory { Id = 0, Name = AppResources.NavigationStringBasics, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[0]), BackgroundImage = UIData.DashboardImagesList[6],Icon="hr_personalinfo_icon.png",Badge=0 ,BadgeVisible=false},
                new UIDataCategory { Id = 10, Name = AppResources.NavigationStringJournal, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[1]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.Journal,Icon="hr_journal_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 1, Name = AppResources.NavigationStringAppointments, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[2]), BackgroundImage = UIData.DashboardImagesList[6],Icon = "hr_appointments_icon.png",Badge=counts.Appointments,BadgeVisible=true},
                new UIDataCategory { Id = 2, Name = AppResources.NavigationStringConditions, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[3]), BackgroundImage = UIData.DashboardImagesList[4],Icon="hr_conditions_icon.png",Badge=counts.Conditions,BadgeVisible=true},
                new UIDataCategory { Id = 3, Name = AppResources.NavigationStringSymptoms, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[4]), BackgroundImage = UIData.DashboardImagesList[3],Badge=counts.Symptoms,Icon="hr_symptoms_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 4, Name = AppResources.NavigationStringMedicines, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[5]), BackgroundImage = UIData.DashboardImagesList[2],Badge=counts.Medicines,Icon="hr_medicines_icon.png",BadgeVisible=true },
                new UIDataCategory { Id = 5, Name = AppResources.NavigationStringSideEffects, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[6]), BackgroundImage = UIData.DashboardImagesList[5],Badge=counts.SideEffects,Icon="hr_sideeffects_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 6, Name = AppResources.NavigationStringAllergies, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[7]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.Allergies,Icon="hr_allergies_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 7, Name = AppResources.NavigationStringImmunisation, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[8]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.Immunisations, Icon = "hr_labtest_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 10, Name = AppResources.NavigationStringLabResults, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[9]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.LabTests, Icon = "hr_sideeffects_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 8, Name = AppResources.NavigationStringProcedures, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[10]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.Procedures, Icon = "hr_procedures_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 9, Name = AppResources.NavigationStringObservations, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[11]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.Observations, Icon = "hr_observations_icon.png",BadgeVisible=true},
                new UIDataCategory { Id = 10, Name = AppResources.NavigationStringFamilyHistory, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[12]), BackgroundImage = UIData.DashboardImagesList[1],Badge=counts.FamilyHistory, Icon = "hr_familyhistory_icon.png",BadgeVisible=true},

            };


        }

        /// <summary>
        /// Returns four categories whose Ids 0 to 3 match their list positions, all with Badge 0
        /// and BadgeVisible false, and none with an item list. Colours come from ColorsPalette 0 to
        /// 3 and background images from indexes 6, 6, 4 and 3.
        /// </summary>
        public override List<UIDataCategory> CreateAboutUsMenu()
        {
            // Icons here are glyph strings like the main menu's, not the image file names used by
            // the health record menu.
            return new List<UIDataCategory>
            {
                   new UIDataCategory { Id = 0, Name = AppResources.TORMETONavigationNews, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[0]), BackgroundImage = UIData.DashboardImagesList[6],Icon="\ueb13",Badge=0 ,BadgeVisible=false},
                new UIDataCategory { Id = 1, Name = AppResources.TORMETONavigationInformation, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[1]), BackgroundImage = UIData.DashboardImagesList[6],Badge=0,Icon="\ueb1c",BadgeVisible=false},
                new UIDataCategory { Id = 2, Name = AppResources.TORMETONavigationAboutOurCharity, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[2]), BackgroundImage = UIData.DashboardImagesList[4],Icon = "\ueba1",Badge=0  ,BadgeVisible=false},
                new UIDataCategory { Id = 3, Name = AppResources.TORMETONavigationSupportOurCharity, BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[3]), BackgroundImage = UIData.DashboardImagesList[3],Badge=0,Icon="\uea82" ,BadgeVisible=false},


            };
        }
    }
}
