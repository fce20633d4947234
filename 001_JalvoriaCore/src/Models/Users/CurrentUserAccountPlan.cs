/*
 * Name and description of the current plan; both start null, as no constructor sets them.
 */
namespace Jalvoria.Core.Models.Users
{
    public class CurrentUserAccountPlan
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
