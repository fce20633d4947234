/*
 * Severity levels for event log entries, ordered by value from None at 0 upward.
 */
namespace Jalvoria.Core.Helpers
{
    public enum EventLogSeverity
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Error = 3,
        S = 4
    }
}
