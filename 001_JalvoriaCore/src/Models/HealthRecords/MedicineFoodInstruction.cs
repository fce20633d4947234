/*
 * Holds an Id and a Name; UserMedicineCustomField.FoodInstruction carries one beside
 * FoodInstructionId.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class MedicineFoodInstruction
    {
        public MedicineFoodInstruction() { }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
