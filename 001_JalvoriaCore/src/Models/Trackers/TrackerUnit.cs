/*
 * TrackerUnit pairs a field id with its unit, set either through the two-argument constructor or
 * through the setters.
 */
namespace Jalvoria.Core.Models.Trackers
{
    public class TrackerUnit
    {
        public TrackerUnit()
        {
        }

        public TrackerUnit(string fieldId, string unit)
        {
            FieldId = fieldId;
            Unit = unit;
        }

        public string FieldId { get; set; }
        public string Unit { get; set; }
    }
}
