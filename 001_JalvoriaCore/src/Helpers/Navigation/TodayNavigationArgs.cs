/*
 * Navigation payload: a TodayDataType plus two ids that default to empty strings.
 */
namespace Jalvoria.Core.Helpers.Navigation
{
    public class TodayNavigationArgs
    {
        public TodayDataType DataType { get; set; }

        public string Id { get; set; } = string.Empty;

        public string EntryId { get; set; } = string.Empty;
    }
}
