/*
 * Invitation payload with invitee string, sender message and permissions; permission starts null,
 * unlike ContributorUser.Permissions.
 */
namespace Jalvoria.Core.Models.Contributors
{
    public class ContributorInvitee
    {
        public ContributorInvitee() { }
        public string Id { get; set; }
        public string Invitees { get; set; }
        public string SenderMsg { get; set; }
        public ContributorPermission permission { get; set; }
    }
}
