/*
 * Holds an Id and a Name, used as DiagnosedBy on user conditions and as PrescribedBy on user
 * medicines.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class RecommendedBy
    {
        public RecommendedBy() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
