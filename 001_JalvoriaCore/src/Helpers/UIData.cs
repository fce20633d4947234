/*
 * Static data for the menus and dashboards: the background image names of the menu and tile
 * categories (DashboardImagesList: 0 generic, 1 outdoors, 5 sports, the others plain numbered),
 * the images of the dashboard cards in DashboardCardItem order (DashboardJalvoriaImagesList: the
 * dashboard, timeline, health record, manage health record, trackers, lab results, apps and
 * devices, condition insights and trends cards), placeholder user pictures (UsersImagesList) and
 * the page headers indexed by PageHeaderType. Initialize builds the headers from the localised
 * texts of the current culture; the first read of PageHeaders does it when nothing has yet.
 */
using System.Collections.Generic;

using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.Helpers
{
    public static class UIData
    {
        private static List<PageHeader> _pageHeaders;

        public static List<string> DashboardImagesList { get; } = new List<string>
        {
            "dashboard_generic.png",
            "dashboard_outdoors.png",
            "dashboard_image_02.png",
            "dashboard_image_03.png",
            "dashboard_image_04.png",
            "dashboard_sports.png",
            "dashboard_image_06.png"
        };

        public static List<string> DashboardJalvoriaImagesList { get; } = new List<string>
        {
            "dashboard_card_dashboard.png",
            "dashboard_card_timeline.png",
            "dashboard_card_health_record.png",
            "dashboard_card_manage_health_record.png",
            "dashboard_card_trackers.png",
            "dashboard_card_lab_results.png",
            "dashboard_card_apps_and_devices.png",
            "dashboard_card_condition_insights.png",
            "dashboard_card_trends.png"
        };

        public static List<string> UsersImagesList { get; } = new List<string>
        {
            "user_avatar_01.png",
            "user_avatar_02.png",
            "user_avatar_03.png"
        };

        public static List<PageHeader> PageHeaders
        {
            get
            {
                if (_pageHeaders == null)
                {
                    Initialize();
                }

                return _pageHeaders;
            }
        }

        public static void Initialize()
        {
            _pageHeaders = new List<PageHeader>
            {
                // PageHeaderType.ConditionInsights
                new PageHeader
                {
                    Title = AppResources.ConditionInsightsViewTitle,
                    HelpText = AppResources.ConditionInsightsViewHelp
                }
            };
        }
    }
}
