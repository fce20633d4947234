/*
 * HealthRecordCount carries one integer count for each health record section, from appointments
 * through to the journal. The empty constructor leaves every count at zero, the default for int.
 */
namespace Jalvoria.Core.Models.HealthRecords
{
    public class HealthRecordCount
    {
        public HealthRecordCount()
        {
        }

        public int Appointments { get; set; }
        public int Conditions { get; set; }
        public int Symptoms { get; set; }
        public int Medicines { get; set; }
        public int SideEffects { get; set; }
        public int Allergies { get; set; }
        public int Immunisations { get; set; }
        public int Procedures { get; set; }
        public int Observations { get; set; }
        public int FamilyHistory { get; set; }
        public int FileVault { get; set; }
        public int LabTests { get; set; }
        public int Journal { get; set; }
    }

}
