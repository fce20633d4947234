/*
 * Weekdays numbered from Monday as 0, unlike System.DayOfWeek where Sunday is 0, so a direct cast
 * shifts the day.
 */
namespace Jalvoria.Core.Helpers
{
    public enum DayOfTheWeek
    {
        Mon     = 0,
        Tue     = 1,
        Wed     = 2,
        Thu     = 3,
        Fri     = 4,
        Sat     = 5,
        Sun     = 6
    }
}
