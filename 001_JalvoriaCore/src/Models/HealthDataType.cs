namespace Jalvoria.Core.Models
{
    /// <summary>
    /// The kinds of reading asked of the platform health store (Google Fit, HealthKit) through
    /// IHealthService and IHealthDataReader.
    /// </summary>
    public enum HealthDataType
    {
        StepCount,
        Calories,
        HeartRate,
        BloodPressureSystolic,
        BloodPressureDiastolic,
        BloodGlucose,
        BloodOxygen,
        BodyTemperature,
        Height,
        Weight,
        Water
    }
}
