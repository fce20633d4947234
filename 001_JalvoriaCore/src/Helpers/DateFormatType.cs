/*
 * Date and time display formats; numbering starts at 1, so the default 0 matches none.
 */
namespace Jalvoria.Core.Helpers
{
    public enum DateFormatType
    {
        Date = 1,
        DateTime = 2,
        Time = 3,
        ShortTime = 4
    }
}
