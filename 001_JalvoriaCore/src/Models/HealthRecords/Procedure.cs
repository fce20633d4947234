/*
 * Holds a procedure's Id, Name and ProcedureTypeId, and ProcedureCustomField gives a slot for the
 * whole ProcedureType object next to that bare Id; both classes start with every property null.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class Procedure
    {
        public Procedure() { }

        public string Id { get; set; }
        public string ProcedureTypeId { get; set; }
        public string Name { get; set; }
        public ProcedureCustomField CustomFields { get; set; }
    }

    public class ProcedureCustomField
    {
        public ProcedureType ProcedureType { get; set; }

        public ProcedureCustomField() { }
    }
}
