/*
 * FamilyRelationship is an identifier and name pair with no defaults set.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class FamilyRelationship
    {
        public FamilyRelationship()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
