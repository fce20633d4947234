namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Body of UserService.SaveSubscription, which nothing in the app calls; no member is set.
    /// </summary>
    public class UserSubscription
    {
    }
}
