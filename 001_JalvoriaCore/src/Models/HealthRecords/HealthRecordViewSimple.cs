/*
 * HealthRecordViewSimple is a light view summary: Id and ViewName default to empty strings, and
 * Shared defaults to false.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordViewSimple
    {
        public string Id { get; set; } = string.Empty;
        public string ViewName { get; set; } = string.Empty;

        public HealthRecordViewSimple()
        {
        }

        public bool Shared { get; set; }
    }
}
