/*
 * Kind of signed-in account; numbering starts at 1, so the default 0 matches none.
 */
namespace Jalvoria.Core.Helpers
{
    public enum LoggedInUserType
    {
        Primary = 1,
        SubAccount = 2,
        Contributor = 3
    }
}
