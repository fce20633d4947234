using Jalvoria.Core.Models.Contributors;

namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// One entry of the switch-profile list: either a sub-account (User) or an owner the user
    /// contributes to (Contributing); the other one is null.
    /// </summary>
    public class SwitchProfile
    {
        public User User { get; set; }
        public ContributorUser Contributing { get; set; }
    }
}
