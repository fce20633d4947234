using System.Collections.Generic;

namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Carried between the sign-up, consent and verification pages as navigation data; it is not
    /// sent to the server as a whole.
    /// </summary>
    public class UserRegistrationData
    {
        public UserRegistrationData()
        {
            UserInfo = new User();
            UserConsents = new List<UserAppConsent>();
            AppConsentList = new List<AppConsent>();
        }

        public User UserInfo { get; set; }
        public bool IsFromLoginScreen { get; set; }
        public List<UserAppConsent> UserConsents { get; set; }
        public List<AppConsent> AppConsentList { get; set; }
    }
}
