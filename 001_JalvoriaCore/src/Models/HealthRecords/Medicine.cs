/*
 * Medicine holds an identifier, a name and a MedicineType, none of which gets a default here.
 */
using System;

namespace Jalvoria.Core.Models.HealthRecords
{
    public class Medicine
    {
        public Medicine()
        {
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public MedicineType Type { get; set; }
    }
}
