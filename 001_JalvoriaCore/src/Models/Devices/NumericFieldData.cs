/*
 * One numeric reading with id, unit and record date; base for BMIData and BloodPressureData, with
 * RecordDate defaulting to DateTime.MinValue.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class NumericFieldData
    {
        public NumericFieldData() {
            Id = string.Empty;
            Value = 0;
            Unit = string.Empty;
        }
        public string Id { get; set; }
        public double Value { get; set; }
        public string Unit { get; set; }
        public DateTime RecordDate { get; set; }
    }
}
