/*
 * Holds an Id and a Name; the allergy, condition and medicine event custom fields carry one beside
 * ReasonId.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Reason
    {
        public Reason() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
