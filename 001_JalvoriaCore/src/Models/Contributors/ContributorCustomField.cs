/*
 * Pairs the owner user with the contributing user; both start null.
 */
using Jalvoria.Core.Models.Users;

namespace Jalvoria.Core.Models.Contributors
{
    public class ContributorCustomField
    {
        public User OwnerUser { get; set; }
        public User ContributingUser { get; set; }

        public ContributorCustomField()
        {
        }
    }
}
