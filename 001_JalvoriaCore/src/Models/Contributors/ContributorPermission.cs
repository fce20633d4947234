/*
 * Set of eight access flags granted to a contributor, each a separately settable bool. The
 * constructor sets every flag to false, so a new instance grants nothing until a caller switches
 * individual permissions on.
 */
namespace Jalvoria.Core.Models.Contributors
{
    public class ContributorPermission
    {
        public ContributorPermission()
        {
            MyHealthPermission = false;
            HealthRecordPermission = false;
            TrackerPermission = false;
            ChartPermission = false;
            ProfilePermission = false;
            InboxPermission = false;
            CommunitiesPermission = false;
            ConditionInsightsPermission = false;
        }

        public bool MyHealthPermission { get; set; }
        public bool HealthRecordPermission { get; set; }
        public bool TrackerPermission { get; set; }
        public bool ChartPermission { get; set; }
        public bool ProfilePermission { get; set; }
        public bool InboxPermission { get; set; }
        public bool CommunitiesPermission { get; set; }
        public bool ConditionInsightsPermission { get; set; }
    }
}
