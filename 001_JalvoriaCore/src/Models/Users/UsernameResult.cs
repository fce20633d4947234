/*
 * Wraps a single username, which starts empty rather than null.
 */
namespace Jalvoria.Core.Models.Users
{
    public class UsernameResult
    {
        public UsernameResult()
        {
            Username = string.Empty;
        }

        public string Username { get; set; }
    }
}
