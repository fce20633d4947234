/*
 * Enumerates dashboard card item types with explicit values from 1 to 10, so none equals zero.
 */
namespace Jalvoria.Core.ViewModels.Dashboard
{
    public enum DashBoardCardItemType
    {
        Dashboard = 1,
        Timeline = 2,
        HealthRecord = 3,
        ManageHealthRecord = 4,
        Trackers = 5,
        LabResults = 6,
        AppsAndDevices = 7,
        ConditionInsights = 8,
        Trends = 9,
        Communities = 10,
    }
}
