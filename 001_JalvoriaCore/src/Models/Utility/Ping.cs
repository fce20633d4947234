namespace Jalvoria.Core.Models.Utility
{
    /// <summary>
    /// Returned by IUtilityService.Ping, which nothing in the app calls; no member is read.
    /// </summary>
    public class Ping
    {
    }
}
