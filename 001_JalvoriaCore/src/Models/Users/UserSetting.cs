namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Sent and returned by the user-setting calls of UserService, which nothing in the app makes yet; no member is read.
    /// </summary>
    public class UserSetting
    {
    }
}
