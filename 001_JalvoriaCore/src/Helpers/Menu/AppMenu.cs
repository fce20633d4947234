/*
 * Builds the data behind the app's menus: category tiles with colours and images, and CustomMenu
 * lists of navigation entries. The main, profile, health-record, about-us and more menus are
 * virtual and return empty lists here, so they have items only when a subclass overrides them.
 * CreateTrendsMenu and GetRemindersMenu are not virtual and build their lists the same way on
 * every call. Each entry pairs a localized title from AppResources with an icon string, plus
 * either palette and image lookups or a view-model type used as the page target. The tile lookups
 * index the shared ColorsPalette and DashboardImagesList collections, so those must hold enough
 * entries before any menu is built.
 */
using System.Collections.Generic;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.HealthRecords;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;

namespace Jalvoria.Core.Helpers.Menu
{
    public class AppMenu
    {
        /// <summary>
        /// This base version returns an empty list, so callers get no main menu items unless a
        /// subclass overrides it.
        /// </summary>
        public virtual List<UIDataCategory> CreateMainMenu()
        {
            return new List<UIDataCategory>();
        }

        public virtual List<UIDataCategory> CreateProfileMenu()
        {
            return new List<UIDataCategory>();
        }

        /// <summary>
        /// The counts argument is not used in this base version. An override receives it along with
        /// the request for the menu.
        /// </summary>
        public virtual List<UIDataCategory> CreateHealthRecordMenu(HealthRecordCount counts)
        {
            return new List<UIDataCategory>();
        }

        public virtual List<UIDataCategory> CreateAboutUsMenu()
        {
            return new List<UIDataCategory>();
        }

        /// <summary>
        /// Returns a new list of eight tiles on each call, in the same order every time. All badges
        /// start at 0 and are hidden. Tile n takes ColorsPalette[n], so the palette needs at least
        /// 8 entries. The highest image index used is 6, so DashboardImagesList needs at least 7; a
        /// shorter collection makes this throw on an out-of-range index. Images are shared: the
        /// first two tiles both use image 6, the last two both use image 1, and image 0 is never
        /// used.
        /// </summary>
        public List<UIDataCategory> CreateTrendsMenu()
        {
            return new List<UIDataCategory>
            {
                new UIDataCategory()
                {
                    // Id matches both the tile's position in the list and the palette index used
                    // below, for example Id 3 uses ColorsPalette[3]. Keep all three in step if
                    // tiles are reordered or inserted.
                    Id = 0,
                    Name = AppResources.NavigationStringActivity,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[0]),
                    BackgroundImage = UIData.DashboardImagesList[6],
                    Icon = "\uEA87",
                    Badge = 0,
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 1,
                    Name = AppResources.NavigationStringNutrition,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[1]),
                    BackgroundImage = UIData.DashboardImagesList[6],
                    Icon = "\uEAA8",
                    Badge = 0,
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 2,
                    Name = AppResources.NavigationStringCalories,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[2]),
                    BackgroundImage = UIData.DashboardImagesList[4],
                    Icon = "\uEA90",
                    Badge = 0,
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 3,
                    Name = AppResources.NavigationStringWeight,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[3]),
                    BackgroundImage = UIData.DashboardImagesList[3],
                    Badge = 0,
                    Icon = "\uEAB9",
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 4,
                    Name = AppResources.NavigationStringSleep,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[4]),
                    BackgroundImage = UIData.DashboardImagesList[2],
                    Badge = 0,
                    Icon = "\uEA49",
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 5,
                    Name = AppResources.NavigationStringMyCycle,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[5]),
                    BackgroundImage = UIData.DashboardImagesList[5],
                    Badge = 0,
                    Icon = "\uEAA5",
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 6,
                    Name = AppResources.NavigationStringQualityOfLife,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[6]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = 0,
                    Icon = "\uEA3D",
                    BadgeVisible = false
                },
                new UIDataCategory()
                {
                    Id = 7,
                    Name = AppResources.NavigationStringBloodPressure,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[7]),
                    BackgroundImage = UIData.DashboardImagesList[1],
                    Badge = 0,
                    Icon = "\uEAAC",
                    BadgeVisible = false
                }
            };
        }

        /// <summary>
        /// This base version returns an empty list, so no extra entries appear unless a subclass
        /// overrides it.
        /// </summary>
        public virtual List<CustomMenu> CreateMoreMenu()
        {
            return new List<CustomMenu>();
        }

        /// <summary>
        /// Builds a menu titled with the More string that has either 2 or 6 items. The tracker
        /// entry is always first and Cancel is always last. The four health-record list pages sit
        /// between them only while the HealthRecord page is available.
        /// </summary>
        public CustomMenu GetRemindersMenu()
        {
            var items = new List<CustomMenuItem>();
            // The boolean arguments are, in order, isLanding, isModal and isResetReminders. This
            // entry is a landing page, is not modal, and does not reset reminders.
            items.Add(new CustomMenuItem(AppResources.TrackerViewStringTitle, "\uEA57", typeof(TrackerViewModel), true, false, false));

            // The setting is checked on every call, so a change in availability shows up the next
            // time this menu is built.
            if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
            {
                items.Add(new CustomMenuItem(AppResources.AppointmentsListViewPageTitle, "\uEA21", typeof(AppointmentsListViewModel), false, false, false));
                items.Add(new CustomMenuItem(AppResources.MedicinesListViewPageTitle, "\uEA2F", typeof(MedicinesListViewModel), false, false, false));
                items.Add(new CustomMenuItem(AppResources.ProceduresListViewPageTitle, "\uEA35", typeof(ProceduresListViewModel), false, false, false));
                items.Add(new CustomMenuItem(AppResources.ImmunisationsListViewPageTitle, "\uEA2C", typeof(ImmunisationsListViewModel), false, false, false));
            }

            // Cancel has no page type. It and the tracker entry are the only items flagged as
            // landing.
            items.Add(new CustomMenuItem(AppResources.ButtonCancel, "\uEA0C", null, true, false, false));

            return new CustomMenu(AppResources.NavigationStringMore, items);
        }
    }
}
