/*
 * One subscription plan with its price and per-feature limits; every member keeps its default,
 * null names and zero price and limits, until set.
 */
namespace Jalvoria.Core.Models.Users
{
    public class UserAccountPlan
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public int TrackerLimit { get; set; }
        public int ConditionLimit { get; set; }
        public int LabTestLimit { get; set; }
        public int SharedViewLimit { get; set; }
        public int SubAccountLimit { get; set; }
        public int AppDeviceLimit { get; set; }
    }
}
