namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Held only as UserConditionCustomField.Country; no member is read.
    /// </summary>
    public class Country
    {
    }
}
