/*
 * Areas of the app a contributor's permission can cover; None comes first, so it is 0 and the
 * default.
 */
namespace Jalvoria.Core.Helpers
{
    public enum ContributorPermissionType
    {
        None,
        MyHealth,
        HealthRecord,
        Tracker,
        Chart,
        Profile,
        Inbox,
        Forum,
        ManageProfiles,
        ManagePrivacy,
        Viewer,
        ConditionInsights
    }
}
