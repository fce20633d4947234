/*
 * The plans to compare; Plans stays null until set, as there is no constructor.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Users
{
    public class SubscriptionPlanComparison
    {
        public List<UserAccountPlan> Plans { get; set; }
    }
}
