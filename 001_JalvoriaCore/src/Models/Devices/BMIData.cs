/*
 * Extends NumericFieldData with height and weight readings, each with its own unit string, all
 * starting at 0 or empty.
 */
namespace Jalvoria.Core.Models.Devices
{
    public class BMIData: NumericFieldData
    {
        public BMIData()
        {
            Height = 0;
            Weight = 0;
            HeightUnit = string.Empty;
            WeightUnit= string.Empty;
        }

        public double Height { get; set; }
        public double Weight { get; set; }
        public string HeightUnit { get; set; }
        public string WeightUnit { get; set; }

    }
}
