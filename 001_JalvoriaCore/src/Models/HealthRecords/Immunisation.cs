/*
 * Immunisation holds an identifier and name, and neither has a default.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Immunisation
    {
        public Immunisation()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
