/*
 * Holds an Id and a Name; UserMedicineDosageCustomField.MedicineForm carries one beside
 * MedicineFormId.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class MedicineForm
    {
        public MedicineForm() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
