/*
 * The user's plan and trial state, plus two flags that ask for the downgrade wizard for the
 * account or for its sub-accounts. The texts start empty, the flags false and TrialDaysRemaining
 * at 0.
 */
namespace Jalvoria.Core.Models.Users
{
    public class UserSubscriptionStatus
    {
        public UserSubscriptionStatus()
        {
            PlanName = string.Empty;
            PlanDescription = string.Empty;
        }

        public string PlanName { get; set; }
        public string PlanDescription { get; set; }
        public bool IsTrial { get; set; }
        public bool IsTrialExpired { get; set; }
        public bool IsCancelled { get; set; }
        public int TrialDaysRemaining { get; set; }
        public bool RunSubscribeDowngradeWizard { get; set; }
        public bool RunSubAccountSubscribeDowngradeWizard { get; set; }
    }
}
