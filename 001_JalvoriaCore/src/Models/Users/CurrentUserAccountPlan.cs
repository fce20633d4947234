namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Returned by UserService.GetCurrentUserAccountPlan, which nothing in the app calls; no member is read.
    /// </summary>
    public class CurrentUserAccountPlan
    {
    }
}
