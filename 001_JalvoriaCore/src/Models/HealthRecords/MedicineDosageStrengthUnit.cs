/*
 * Holds an Id and a Name; UserMedicineDosageCustomField.DosageStrengthUnit carries one beside a
 * dosage's StrengthUnitId.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class MedicineDosageStrengthUnit
    {
        public MedicineDosageStrengthUnit() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
