/*
 * MedicineDelivery is a plain identifier and name pair with no defaults.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class MedicineDelivery
    {
        public MedicineDelivery()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
