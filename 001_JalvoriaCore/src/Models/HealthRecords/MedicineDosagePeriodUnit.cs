/*
 * Holds an Id and a Name; UserMedicineDosageCustomField.DosagePeriodUnit carries one per dosage.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class MedicineDosagePeriodUnit
    {
        public MedicineDosagePeriodUnit() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
