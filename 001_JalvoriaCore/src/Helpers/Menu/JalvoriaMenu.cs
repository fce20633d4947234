/*
 * Builds the app's navigation menus as lists of groups, each holding items that pair a resource
 * string title with a target type or page, an icon glyph and a background image. CreateMainMenu
 * and CreateMoreMenu assemble a full menu and then hand it to a filter that prunes items and whole
 * groups for the account currently held in Settings. The three account cases are: no sub-account
 * name, a sub-account, or a contributor profile with separate profile and inbox permissions. The
 * More menu also puts each item behind its own Settings flag and appends custom links parsed from
 * a settings string. CreateProfileMenu and CreateHealthRecordMenu return fixed lists without
 * filtering, the latter taking its badge numbers from a HealthRecordCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jalvoria.Core.Views;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Views.Profile;
using Jalvoria.Core.Views.About;
using Jalvoria.Core.Views.Help;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.ViewModels;

namespace Jalvoria.Core.Helpers.Menu
{
    /// <summary>
    /// Concrete AppMenu that supplies the four menu lists by overriding the base factory methods;
    /// it holds no fields, so every call builds fresh lists from Settings and AppResources as they
    /// are at that moment.
    /// </summary>
    public class JalvoriaMenu : AppMenu
    {
        /// <summary>
        /// Builds the main menu as four categories (Home, Profile, Settings, About) and then prunes
        /// it in place through FilterMenu before returning it. The Ids are 0, 1, 2 and 4, so they
        /// do not match list positions and cannot be used as indexes into the result.
        /// </summary>
        public override List<UIDataCategory> CreateMainMenu()
        {
            // Kept in a local because three items route to the same HomeMenuViewModel type: the
            // main-menu entry, the account entry, and Reset Reminders, which differs only by its
            // trailing "ResetReminders" argument.
            var HomeMenu = typeof(HomeMenuViewModel);

            var result = new List<UIDataCategory>()
            {
                new UIDataCategory
                {
                    Id                  = 0,
                    Name                = AppResources.NavigationStringHome,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                = "\uE871", // md-settings

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationMainMenu , HomeMenu , UIData.DashboardImagesList[5], "\uEBAD", true, false, false, null), // md-build 
                        new UIDataItem(AppResources.NavigationStringLogout , typeof(LogoutView) , UIData.DashboardImagesList[5], "\uEBB0", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringYourAccount , HomeMenu , UIData.DashboardImagesList[5], "\uEB88", true, false, false, null), // md-build
                    }
                },
                new UIDataCategory
                {
                    Id                  = 1,
                    Name                = AppResources.NavigationStringProfile,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                = "\uE897", // md-settings

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringMyProfile , typeof(MyProfileView) , UIData.DashboardImagesList[5], "\uEB4A", true, false, false, null), // md-pin 
                        new UIDataItem(AppResources.NavigationStringEditProfile , typeof(EditProfileView) , UIData.DashboardImagesList[5], "\uEBB8", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringInbox , typeof(InboxView) , UIData.DashboardImagesList[5], "\uEBAF", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringFriends , typeof(FriendsView) , UIData.DashboardImagesList[5], "\uEBAC", true, false, false, null), // md-build
                    }
                },
                new UIDataCategory
                {
                    Id                  = 2,
                    Name                = AppResources.NavigationStringSettings,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                = "\uE8B8", // md-settings

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringPassword , typeof(EditPasswordView) , UIData.DashboardImagesList[5], "\uEBB9", true, false, false, null), // md-pin 
                        new UIDataItem(AppResources.NavigationStringEmailSettings , typeof(EmailSettingView) , UIData.DashboardImagesList[5], "\uEBAB", true, false, false, null),
                        new UIDataItem(AppResources.NavigationStringPrivacySettings , typeof(PrivacySettingView) , UIData.DashboardImagesList[5], "\uEBAE", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringManagePrivacy, typeof(PrivacyComplianceView) , UIData.DashboardImagesList[5], "\uEBA8", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringMyData, typeof(MyDataView) , UIData.DashboardImagesList[5], "\uEBB1", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringResetReminders, HomeMenu , UIData.DashboardImagesList[5], "\uEA02", true, false, false, null, "ResetReminders"), // md-build
                        new UIDataItem(AppResources.NavigationStringMyReminders, typeof(MyNotificationsViewModel) , UIData.DashboardImagesList [5], "\uEBC3", true, false, false, null), // md-build
                    }
                },
                new UIDataCategory
                {
                    Id                  = 4,
                    Name                = AppResources.NavigationStringAbout,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[1], // outoors
                    Badge               = 3,
                    Icon                = "\uE8CC", // md-settings

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringNews, typeof(NewsView), UIData.DashboardImagesList [1], "\uEA47", false, false, false, null), // information-circled
                        new UIDataItem(AppResources.NavigationStringTermsOfUse, typeof(TermsAppView), UIData.DashboardImagesList [1], "\uEA47", false, false, false, null), // information-circled
                        new UIDataItem(AppResources.NavigationStringPrivacyPolicy, typeof(PrivacyPolicyAppView), UIData.DashboardImagesList [1], "\uEA47", false, false, false, null), // information-circled
                        new UIDataItem(AppResources.NavigationStringDisclaimer, typeof(DisclaimerView), UIData.DashboardImagesList [5], "\uEA47", false, false, false, null), // information-circled
                        new UIDataItem(AppResources.NavigationStringHelp, typeof(HelpView), UIData.DashboardImagesList [1], "\uEBB2", false, false, false, null), // md-help 
                    }
                },
            };


            // Filtering reads Settings at call time, so the returned list reflects the account
            // state of that moment; a later account switch is not reflected until the menu is
            // built again.
            FilterMenu(result);

            // The same list instance that FilterMenu modified is returned, so any removals made
            // there are already applied.
            return result;
        }

        /// <summary>
        /// Prunes the main menu in place according to the account type. Items and categories are
        /// matched by comparing their Name with AppResources strings, so renaming a resource or an
        /// item title changes which entries are removed. The branches are exclusive: the first
        /// handles a null, empty or whitespace SubUsername, the other two split sub-accounts on
        /// IsContributorProfile.
        /// </summary>
        private void FilterMenu(List<UIDataCategory> result)
        {
            // With no sub-account name, only the "your account" entry is taken out, leaving Home
            // with the main-menu and logout items and the other three categories whole.
            if (string.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                // Only the inner lists change in this loop, so the outer list can be walked
                // directly without taking a copy.
                foreach (var item in result)
                {
                    // ToArray iterates a snapshot, because removing from the list that a foreach
                    // is walking would throw an InvalidOperationException.
                    foreach (var element in item.UIDataList.ToArray())
                    {
                        if (element.Name == AppResources.NavigationStringYourAccount)
                        {
                            item.UIDataList.Remove(element);
                        }
                    }
                }
            }
            else if (Settings.SubUsername != string.Empty && !Settings.IsContributorProfile)
            {
                // Reached only when SubUsername holds non-whitespace text, so the empty-string
                // test always passes and the branch choice rests on IsContributorProfile. A plain
                // sub-account loses sub-account creation and logout; in this menu that leaves Home
                // with the main-menu and account items.
                foreach (var item in result)
                {
                    foreach (var element in item.UIDataList.ToArray())
                    {
                        // Each element is compared against every rule in turn; the two removals
                        // are separate branches, so an element is removed at most once.
                        if (element.Name == AppResources.NavigationStringAddSubAccounts)
                        {
                            item.UIDataList.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringLogout)
                        {
                            item.UIDataList.Remove(element);
                        }
                    }
                }
            }
            else if (Settings.SubUsername != string.Empty && Settings.IsContributorProfile)
            {
                // Contributor case. The whole Settings category is dropped first, so password,
                // email, privacy and data pages are unreachable from this menu. A snapshot is
                // iterated because the outer list itself is modified here.
                foreach (var item in result.ToArray())
                {
                    if (item.Name == AppResources.NavigationStringSettings)
                    {
                        result.Remove(item);
                    }
                }

                // When the contributor has neither profile nor inbox permission, the Profile
                // category has nothing left to offer, so it is removed as a whole rather than
                // emptied item by item.
                if (!Settings.ContributingPermissionProfile && !Settings.ContributingPermissionInbox)
                {
                    foreach (var item in result.ToArray())
                    {
                        if (item.Name == AppResources.NavigationStringProfile)
                        {
                            result.Remove(item);
                        }
                    }
                }

                // Trims items inside the remaining categories. For example, with profile
                // permission false and inbox true, Profile keeps only Inbox and Home keeps main
                // menu and account. With profile true and inbox false, Profile keeps My Profile,
                // Edit Profile and Friends. With both true, only logout and the account-management
                // items are removed.
                foreach (var item in result)
                {
                    foreach (var element in item.UIDataList.ToArray())
                    {
                        if (element.Name == AppResources.NavigationStringMyProfile || element.Name == AppResources.NavigationStringEditProfile || element.Name == AppResources.NavigationStringFriends)
                        {
                            // Profile-type pages are hidden only when the inbox is allowed but the
                            // profile is not; with both denied the whole category is already gone.
                            if (!Settings.ContributingPermissionProfile && Settings.ContributingPermissionInbox)
                            {
                                item.UIDataList.Remove(element);

                                // The element has just been removed, so the remaining name checks
                                // for it are skipped and the loop moves to the next snapshot
                                // entry.
                                continue;
                            }
                        }

                        // Mirror of the profile rule: the inbox is hidden only when profile access
                        // is granted but inbox access is not.
                        if (element.Name == AppResources.NavigationStringInbox && !Settings.ContributingPermissionInbox && Settings.ContributingPermissionProfile)
                        {
                            item.UIDataList.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringAddSubAccounts || element.Name == AppResources.NavigationStringContributors)
                        {
                            // Sub-account creation and contributor management are removed for
                            // every contributor, whatever the two permission flags say.
                            item.UIDataList.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringLogout)
                        {
                            // Logout is removed for contributors as it is for plain sub-accounts.
                            item.UIDataList.Remove(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a fixed three-category menu (Profile, Settings, Accounts) with Ids 0 to 2.
        /// Unlike the main and More menus it is not passed through a filter, so logout, sub-account
        /// creation and contributor entries stay here for every account type.
        /// </summary>
        public override List<UIDataCategory> CreateProfileMenu()
        {
            var result = new List<UIDataCategory>()
            {
                new UIDataCategory
                {
                    Id                  = 0,
                    Name                = AppResources.NavigationStringProfile,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                =  "\uE897", // FCC8

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringMyProfile , typeof(MyProfileView) , UIData.DashboardImagesList[5], "\uEB4A", true, false, false, null ), // md-pin 
                        new UIDataItem(AppResources.NavigationStringFriends , typeof(FriendsView) , UIData.DashboardImagesList[5], "\uEBAC", true, false, false, null ), // md-pin 
                        new UIDataItem(AppResources.NavigationStringInbox , typeof(InboxView) , UIData.DashboardImagesList[5], "\uEBAF", true, false, false, null ), // md-build
                        new UIDataItem(AppResources.NavigationStringLogout , typeof(LogoutView) , UIData.DashboardImagesList[5], "\uEBB0", true, false, false, null), // md-build
                    }
                },
                new UIDataCategory
                {
                    Id                  = 1,
                    Name                = AppResources.NavigationStringSettings,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                =  "\uE8B8", // FCC8

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringEditProfile , typeof(EditProfileView) , UIData.DashboardImagesList[5], "\uEBB8", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringPassword , typeof(EditPasswordView) , UIData.DashboardImagesList[5], "\uEBB9", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringEmailSettings , typeof(EmailSettingView) , UIData.DashboardImagesList[5], "\uEBAB", true, false, false, null),
                        new UIDataItem(AppResources.NavigationStringPrivacySettings , typeof(PrivacySettingView) , UIData.DashboardImagesList[5], "\uEBAE", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringManagePrivacy, typeof(PrivacyComplianceView) , UIData.DashboardImagesList[5], "\uEBA8", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringMyData, typeof(MyDataView) , UIData.DashboardImagesList[5], "\uEBB1", true, false, false, null), // md-build
                    }
                },
                new UIDataCategory
                {
                    Id                  = 2,
                    Name                = AppResources.NavigationStringAccounts,
                    BackgroundColor     = Xamarin.Forms.Color.FromHex(UIDataDefinition.MainMenuColour),
                    BackgroundImage     = UIData.DashboardImagesList[5], // sports
                    Badge               = 2,
                    Icon                =  "\uE93F", // FCC8

                    UIDataList = new List<UIDataItem>()
                    {
                        new UIDataItem(AppResources.NavigationStringSwitchProfile , typeof(SwitchProfileView) , UIData.DashboardImagesList[5], "\uEBA9", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringAddSubAccounts , typeof(AddSubAccountView) , UIData.DashboardImagesList[5], "\uEBAA", true, false, false, null), // md-build
                        new UIDataItem(AppResources.NavigationStringContributors , typeof(ContributorView), UIData.DashboardImagesList[5], "\uEBBA", true, false, false, null), // md-build
                    }
                },
            };

            // Returned as built; any pruning for sub-accounts or contributors would have to happen
            // in the caller.
            return result;
        }

        /// <summary>
        /// Builds one category per health record type, in display order, with no item lists. Each
        /// tile's colour comes from a distinct ColorsPalette index (0 to 12), so the palette needs
        /// at least 13 entries. The images use DashboardImagesList indexes up to 6. counts is
        /// dereferenced for every tile after the first, so it must not be null.
        /// </summary>
        public override List<UIDataCategory> CreateHealthRecordMenu(HealthRecordCount counts)
        {
            var result = new List<UIDataCategory>()
            {
                new UIDataCategory
                {
                    // Basics is the only tile with a hard-coded badge and it hides it, since there
                    // is no count field for it; every later tile shows its matching count from the
                    // HealthRecordCount argument.
                    Id = 0,
                    Name = AppResources.NavigationStringBasics,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [0]),
                    BackgroundImage = UIData.DashboardImagesList[6],
                    Icon = "hr_personalinfo_icon.png",
                    Badge = 1,
                    BadgeVisible = false,
                },
		        new UIDataCategory
                {
                    Id = 10,
                    Name = AppResources.NavigationStringJournal,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [1]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.Journal,
                    Icon = "hr_journal_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 1,
                    Name = AppResources.NavigationStringAppointments,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [2]),
                    BackgroundImage = UIData.DashboardImagesList[6],
                    Icon = "hr_appointments_icon.png",
                    Badge = counts.Appointments,
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 2,
                    Name = AppResources.NavigationStringConditions,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [3]),
                    BackgroundImage = UIData.DashboardImagesList[4],
                    Icon = "hr_conditions_icon.png",
                    Badge = counts.Conditions,
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 3,
                    Name = AppResources.NavigationStringSymptoms,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [4]),
                    BackgroundImage = UIData.DashboardImagesList[3],
                    Badge = counts.Symptoms,
                    Icon = "hr_symptoms_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 6,
                    Name = AppResources.NavigationStringAllergies,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [7]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.Allergies,
                    Icon = "hr_allergies_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 4,
                    Name = AppResources.NavigationStringMedicines,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [5]),
                    BackgroundImage = UIData.DashboardImagesList [2],
                    Badge = counts.Medicines,
                    Icon = "hr_medicines_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 5,
                    Name = AppResources.NavigationStringSideEffects,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [6]),
                    BackgroundImage = UIData.DashboardImagesList [5],
                    Badge = counts.SideEffects,
                    Icon = "hr_sideeffects_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 7,
                    Name = AppResources.NavigationStringImmunisation,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [8]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.Immunisations,
                    Icon = "hr_immunisation_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 10,
                    Name = AppResources.NavigationStringLabResults,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [9]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.LabTests,
                    Icon = "hr_labtest_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 8,
                    Name = AppResources.NavigationStringProcedures,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [10]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.Procedures,
                    Icon = "hr_procedures_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 9,
                    Name = AppResources.NavigationStringObservations,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [11]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.Observations,
                    Icon = "hr_observations_icon.png",
                    BadgeVisible = true,
                },
                new UIDataCategory
                {
                    Id = 10,
                    Name = AppResources.NavigationStringFamilyHistory,
                    BackgroundColor = Xamarin.Forms.Color.FromHex(UIDataDefinition.ColorsPalette [12]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = counts.FamilyHistory,
                    Icon = "hr_familyhistory_icon.png",
                    BadgeVisible = true,
                },
            };

            return result;
        }

        /// <summary>
        /// Builds the More menu as up to four titled sections (Profile, Subscription Plan,
        /// Settings, About). Each item appears only when its own Settings flag is on, and its
        /// title, icon and target page come from AppSettingHelper keyed by a PrimaryNavigation
        /// value. Custom links are then appended from a delimited setting, and the whole list is
        /// pruned by FilterMoreMenu.
        /// </summary>
        public override List<Helpers.Ui.CustomMenu> CreateMoreMenu()
        {
            var result = new List<Helpers.Ui.CustomMenu>();

            #region Profile

            {
                // Each section lives in its own brace block, so the local name menuitems can be
                // reused for every section without clashing.
                var menuitems = new List<Helpers.Ui.CustomMenuItem>();

                // Every item in this section is checked independently, so any combination of flags
                // gives a section containing just those items, in this fixed order.
                if (Settings.MoreMenuItemMyProfile)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.MyProfile), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.MyProfile), AppSettingHelper.GetNavigationPage(PrimaryNavigation.MyProfile), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemEditProfile)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.EditProfile), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.EditProfile), AppSettingHelper.GetNavigationPage(PrimaryNavigation.EditProfile), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemInbox)
                {
                    // Inbox is the only item whose enabled state is looked up per page; the others
                    // pass true, so the item can be listed but disabled.
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Inbox), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Inbox), AppSettingHelper.GetNavigationPage(PrimaryNavigation.Inbox), false, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Inbox)));
                }

                if (Settings.MoreMenuItemFriends)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Friends), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Friends), AppSettingHelper.GetNavigationPage(PrimaryNavigation.Friends), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemChangePassword)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.ChangePassword), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.ChangePassword), AppSettingHelper.GetNavigationPage(PrimaryNavigation.ChangePassword), false, true, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemEmailSettings)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.EmailSettings), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.EmailSettings), AppSettingHelper.GetNavigationPage(PrimaryNavigation.EmailSettings), false, true, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemResetReminders)
                {
                    // Like the main menu's Reset Reminders entry, this item carries the
                    // "ResetReminders" string in the parameter slot that the other items leave
                    // null.
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.ResetReminders), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.ResetReminders), AppSettingHelper.GetNavigationPage(PrimaryNavigation.ResetReminders), true, false, true, "ResetReminders", isEnabled: true));
                }

                if (Settings.MoreMenuItemMyReminders)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.MyReminders), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.MyReminders), AppSettingHelper.GetNavigationPage(PrimaryNavigation.MyReminders), true, true, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemLogout)
                {
                    // Logout carries Consts.Logout in that same string slot, so the handler
                    // receives a marker value instead of a plain page navigation.
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Logout), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Logout), AppSettingHelper.GetNavigationPage(PrimaryNavigation.Logout), true, false, false, Consts.Logout, isEnabled: true));
                }

                // A section is added only when at least one flag let an item through, so no empty
                // headings are shown; with every profile flag off the Profile section is absent.
                if (menuitems.Count > 0)
                {
                    result.Add(new Helpers.Ui.CustomMenu { Name = AppResources.NavigationStringProfile, Items = menuitems });
                }
            }
            #endregion

            #region Subscription Plan
            {
                var menuitems = new List<Helpers.Ui.CustomMenuItem>();

                if (Settings.MoreMenuItemSubscriptionPlan)
                {
                    // The subscription item is given an empty title and description, so only its
                    // icon and target page come from the navigation lookup.
                    var item = new Helpers.Ui.CustomMenuItem(string.Empty, AppSettingHelper.GetNavigationIcon(PrimaryNavigation.SubscriptionPlan), AppSettingHelper.GetNavigationPage(PrimaryNavigation.SubscriptionPlan), false, true, false, null, isEnabled: true)
                    {
                        Description = string.Empty,
                    };
                    menuitems.Add(item);
                }

                if (menuitems.Count > 0)
                {
                    // The heading text comes from AppResources even though the item itself has no
                    // title.
                    result.Add(new Helpers.Ui.CustomMenu { Name = AppResources.NavigationStringSubscriptionPlan, Items = menuitems });
                }
            }
            #endregion

            #region Settings
            {
                var menuitems = new List<Helpers.Ui.CustomMenuItem>();

                if (Settings.MoreMenuItemManagePrivacy)
                {
                    // Manage Privacy is the only item given a Description, taken from AppResources
                    // rather than from the navigation lookup.
                    var item = new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.ManagePrivacy), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.ManagePrivacy), AppSettingHelper.GetNavigationPage(PrimaryNavigation.ManagePrivacy), false, false, false, null, isEnabled: true)
                    {
                        Description = AppResources.StringPrivacyDescription
                    };
                    menuitems.Add(item);
                }

                if (Settings.MoreMenuItemMyData)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.MyData), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.MyData), AppSettingHelper.GetNavigationPage(PrimaryNavigation.MyData), false, false, false, null, isEnabled: true));
                }

                if (menuitems.Count > 0)
                {
                    // The section is named with the Settings resource string, which is the name
                    // FilterMoreMenu matches when it drops this section for contributors.
                    result.Add(new Helpers.Ui.CustomMenu { Name = AppResources.NavigationStringSettings, Items = menuitems });
                }
            }
            #endregion

            #region More
            {
                var menuitems = new List<Helpers.Ui.CustomMenuItem>();

                if (Settings.MoreMenuItemLatestNews)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.LatestNews), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.LatestNews), AppSettingHelper.GetNavigationPage(PrimaryNavigation.LatestNews), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemTermsOfUse)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.TermsOfUse), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.TermsOfUse), AppSettingHelper.GetNavigationPage(PrimaryNavigation.TermsOfUse), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemPrivacyPolicy)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.PrivacyPolicy), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.PrivacyPolicy), AppSettingHelper.GetNavigationPage(PrimaryNavigation.PrivacyPolicy), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemDisclaimer)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Disclaimer), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Disclaimer), AppSettingHelper.GetNavigationPage(PrimaryNavigation.Disclaimer), false, false, false, null, isEnabled: true));
                }

                if (Settings.MoreMenuItemHelp)
                {
                    menuitems.Add(new Helpers.Ui.CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Help), AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Help), AppSettingHelper.GetNavigationPage(PrimaryNavigation.Help), false, false, false, null, isEnabled: true));
                }

                // MoreMenuCustomLinks holds entries separated by ';', each made of fields
                // separated by '|'. For example, "Guide|guide-page|book" yields title Guide, link
                // value guide-page and icon name book.
                if (!string.IsNullOrEmpty(Settings.MoreMenuCustomLinks) && Settings.MoreMenuCustomLinks.Length > 0)
                {
                    foreach (var item in Settings.MoreMenuCustomLinks.Split(';'))
                    {
                        // Fields after the third are ignored. A trailing ';' gives an empty entry
                        // that splits into one field.
                        var itemdetails = item.Split('|');

                        // Entries with fewer than three fields are skipped, not rejected, so one
                        // malformed link does not stop the rest from loading.
                        if (itemdetails.Length < 3)
                        {
                            continue;
                        }

                        var title = itemdetails[0];
                        var url = itemdetails[1];
                        var icon = itemdetails[2];

                        // Every custom link opens the same CustomLink page and passes its link
                        // text through the string slot. Its icon is resolved from the name in the
                        // entry instead of from the navigation lookup.
                        menuitems.Add(new Helpers.Ui.CustomMenuItem(title, JalvoriaIconsFontStatic.GetIcon(icon), AppSettingHelper.GetNavigationPage(PrimaryNavigation.CustomLink), true, false, false, url, isEnabled: true));
                    }
                }

                if (menuitems.Count > 0)
                {
                    // Custom links count toward this section, so the About section can exist even
                    // when every built-in About flag is off.
                    result.Add(new Helpers.Ui.CustomMenu { Name = AppResources.NavigationStringAbout, Items = menuitems });
                }
            }
            #endregion

            // Filtering runs after all sections are built, so custom links whose titles match a
            // filtered resource string are removed too.
            FilterMoreMenu(result);

            return result;
        }

        /// <summary>
        /// Applies the same account rules as FilterMenu, but to More menu sections and their Items
        /// lists. Matching is by Name against AppResources strings, so an item whose title from the
        /// navigation lookup differs from that resource string is left in place.
        /// </summary>
        private void FilterMoreMenu(List<Helpers.Ui.CustomMenu> result)
        {
            //filter profile
            if (string.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                // With no sub-account name, only an entry titled with the "your account" resource
                // string is removed; the flag-built sections are otherwise left as they are.
                foreach (var item in result)
                {
                    // A snapshot is iterated because elements are removed from the same Items
                    // list.
                    foreach (var element in item.Items.ToArray())
                    {
                        if (element.Name == AppResources.NavigationStringYourAccount)
                        {
                            item.Items.Remove(element);
                        }
                    }
                }
            }
            else if (Settings.SubUsername != string.Empty && !Settings.IsContributorProfile)
            {
                // Plain sub-account: logout and sub-account creation are removed from every
                // section; a section emptied this way stays in the list.
                foreach (var item in result)
                {
                    foreach (var element in item.Items.ToArray())
                    {
                        if (element.Name == AppResources.NavigationStringAddSubAccounts)
                        {
                            item.Items.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringLogout)
                        {
                            item.Items.Remove(element);
                        }
                    }
                }
            }
            else if (Settings.SubUsername != string.Empty && Settings.IsContributorProfile)
            {
                // Contributor: the Settings section, holding Manage Privacy and My Data, is
                // removed first, using a snapshot because the outer list changes.
                foreach (var item in result.ToArray())
                {
                    if (item.Name == AppResources.NavigationStringSettings)
                    {
                        result.Remove(item);
                    }
                }

                // With neither permission, the Profile section is removed entirely, which also
                // takes out Reset Reminders, My Reminders and the other profile-section items.
                if (!Settings.ContributingPermissionProfile && !Settings.ContributingPermissionInbox)
                {
                    foreach (var item in result.ToArray())
                    {
                        if (item.Name == AppResources.NavigationStringProfile)
                        {
                            result.Remove(item);
                        }
                    }
                }

                // Per-item trimming follows the same permission rules as the main menu; only the
                // inner lists change here, so the outer list is walked directly.
                foreach (var item in result)
                {
                    foreach (var element in item.Items.ToArray())
                    {
                        if (element.Name == AppResources.NavigationStringMyProfile || element.Name == AppResources.NavigationStringEditProfile || element.Name == AppResources.NavigationStringFriends)
                        {
                            // Profile pages are hidden only when inbox access is granted without
                            // profile access, and the loop then moves to the next element.
                            if (!Settings.ContributingPermissionProfile && Settings.ContributingPermissionInbox)
                            {
                                item.Items.Remove(element);

                                continue;
                            }
                        }

                        // The inbox is hidden only when profile access is granted without inbox
                        // access.
                        if (element.Name == AppResources.NavigationStringInbox && !Settings.ContributingPermissionInbox && Settings.ContributingPermissionProfile)
                        {
                            item.Items.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringAddSubAccounts || element.Name == AppResources.NavigationStringContributors)
                        {
                            // Account-management entries are removed for every contributor,
                            // whatever the two permission flags say.
                            item.Items.Remove(element);
                        }
                        else if (element.Name == AppResources.NavigationStringLogout)
                        {
                            // Logout is removed here too, so a contributor's More menu has no
                            // logout item even when its Settings flag is on.
                            item.Items.Remove(element);
                        }
                    }
                }
            }
        }
    }
}
