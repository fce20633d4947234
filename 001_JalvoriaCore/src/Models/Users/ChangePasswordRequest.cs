/*
 * A password change request: the username, a recovery code and the new password, all starting as
 * empty strings.
 */
namespace Jalvoria.Core.Models.Users
{
    public class ChangePasswordRequest
    {
        public ChangePasswordRequest()
        {
            Username = string.Empty;
            RecoveryCode = string.Empty;
            Password = string.Empty;
        }

        public string Username { get; set; }
        public string RecoveryCode { get; set; }
        public string Password { get; set; }
    }
}
