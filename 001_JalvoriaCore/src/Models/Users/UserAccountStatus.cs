/*
 * Where the user stands in registration, approval, onboarding and consent; the flags start false
 * and OnBoardingRemainingSteps starts empty.
 */
namespace Jalvoria.Core.Models.Users
{
    public class UserAccountStatus
    {
        public UserAccountStatus()
        {
            OnBoardingRemainingSteps = string.Empty;
        }

        public bool IsRegistered { get; set; }
        public bool IsAccountApproved { get; set; }
        public bool IsOnBoardingCompleted { get; set; }
        public bool IsAppConsentDone { get; set; }
        public bool IsJalvoriaConsentDone { get; set; }
        public string OnBoardingRemainingSteps { get; set; }
    }
}
