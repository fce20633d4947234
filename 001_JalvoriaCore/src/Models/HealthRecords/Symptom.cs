/*
 * Holds an Id and a Name, both null until a caller assigns them.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Symptom
    {
        public Symptom() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
