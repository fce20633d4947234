/*
 * Bundle of a user's synced health readings, one list per data type, plus connection and last-sync
 * state. The constructor assigns nothing, so every list starts null and readers must check before
 * iterating. Most types are point readings as NumericFieldData, while heart rate uses
 * AggregateFieldData summaries, blood pressure appears both as combined BloodPressureData and as
 * separate systolic and diastolic lists, and blood type and sleep are text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Jalvoria.Core.Models.Devices
{
    public class UserHealthData
    {
        public UserHealthData()
        {
        }

        /// <summary>
        /// Serializers that honour System.Runtime.Serialization attributes leave UserId out of the
        /// payload.
        /// </summary>
        [IgnoreDataMember]
        public string UserId { get; set; }
        public List<NumericFieldData> Weight { get; set; }
        public List<NumericFieldData> Height { get; set; }
        public List<AggregateFieldData> HeartRate { get; set; }
        public List<NumericFieldData> RestingHeartRate { get; set; }
        public List<NumericFieldData> WalkingHeatRateAverage { get; set; }
        public List<NumericFieldData> Water { get; set; }
        public List<NumericFieldData> Steps { get; set; }
        public List<NumericFieldData> DistanceWalkingRunning { get; set; }
        public List<NumericFieldData> TotalExcerciseTime { get; set; }
        public List<NumericFieldData> TotalEnergyConsumed { get; set; }
        public List<NumericFieldData> Calories { get; set; }
        public List<NumericFieldData> TotalEnergyBurned { get; set; }
        public List<NumericFieldData> BloodGlucose { get; set; }
        public List<BloodPressureData> BloodPressure { get; set; }
        public List<NumericFieldData> BodyTemprature { get; set; }
        public List<NumericFieldData> BloodOxygen { get; set; }
        public List<BMIData> BMI { get; set; }
        public List<NumericFieldData> BloodPressureSystolic { get; set; }
        public List<NumericFieldData> BloodPressureDiastolic { get; set; }
        public List<TextFieldData> BloodType { get; set; }
        public List<TextFieldData> Sleep { get; set; }
        public bool IsConnected { get; set; }
        public System.DateTime? LastSynceDate { get; set; }
    }
}
