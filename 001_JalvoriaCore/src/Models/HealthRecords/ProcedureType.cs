/*
 * Holds an Id and a Name; ProcedureCustomField.ProcedureType carries one for a Procedure.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class ProcedureType
    {
        public ProcedureType() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
