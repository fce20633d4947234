/*
 * Username, e-mail and profile photo URL of a login profile, all starting as empty strings.
 */
namespace Jalvoria.Core.Models.Users
{
    public class UserLoginProfile
    {
        public UserLoginProfile()
        {
            Username = string.Empty;
            Email = string.Empty;
            ProfilePhotoUrl = string.Empty;
        }

        public string Username { get; set; }
        public string Email { get; set; }
        public string ProfilePhotoUrl { get; set; }
    }
}
