/*
 * Allergy holds an identifier and name pair and sets neither one.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Allergy
    {
        public Allergy()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
