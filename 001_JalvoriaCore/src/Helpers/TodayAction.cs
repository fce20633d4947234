/*
 * Actions on a Today item; numbering starts at 1, so default 0 matches none.
 */
namespace Jalvoria.Core.Helpers
{
    public enum TodayAction
    {
        Add = 1,
        Update = 2,
        View = 3,
        Skip = 4
    }
}
