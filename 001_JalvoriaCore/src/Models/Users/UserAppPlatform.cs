namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Body of the sync-login call; the app always sends it empty, as {}.
    /// </summary>
    public class UserAppPlatform
    {
    }
}
