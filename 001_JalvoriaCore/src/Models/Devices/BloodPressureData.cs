/*
 * Adds systolic and diastolic readings, both starting at 0, to the NumericFieldData members.
 */
namespace Jalvoria.Core.Models.Devices
{
    public class BloodPressureData : NumericFieldData
    {
        public BloodPressureData()
        {
            SystolicReading = 0;
            DiastolicReading = 0;
        }

        public double SystolicReading { get; set; }
        public double DiastolicReading { get; set; }
    }
}
