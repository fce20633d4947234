/*
 * Contract for reading a platform health store: get permission first, then fetch each kind of
 * reading between a start and end date as a list, each behind a task the caller awaits.
 */
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Generic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Helpers
{
    public interface IHealthKitData
    {
        /// <summary>
        /// Two permission requests are declared; HasAllPermissions answers synchronously without
        /// awaiting anything.
        /// </summary>
        Task<bool> GetHealthPermission();
        Task<bool> GetHealthPermissionAsync();
        bool HasAllPermissions();
        Task<List<NumericFieldData>> FetchSteps(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchDietaryWater(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Heart rate alone takes a list of time periods and returns aggregate field data instead
        /// of single readings.
        /// </summary>
        Task<List<AggregateFieldData>> FetchHeartRate(DateTime startDate, DateTime endDate, List<TimePeriod> times);
        /// <summary>
        /// Blood pressure and BMI return their own result types rather than plain numeric fields.
        /// </summary>
        Task<List<BloodPressureData>> FetchBloodPressure(DateTime startDate, DateTime endDate);
        Task<List<BMIData>> FetchBMI(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchHeight(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchBodyMass(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Sleep returns text field data, as clinical conditions do, not numbers.
        /// </summary>
        Task<List<TextFieldData>> FetchSleep(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchCalories(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchDietaryEnergyConsumed(DateTime startDate, DateTime endDate);
        Task<List<TextFieldData>> FetchClinicalConditions(DateTime startDate, DateTime endDate);

        Task<List<NumericFieldData>> FetchBodyTemperature(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchBloodOxygen(DateTime startDate, DateTime endDate);
        Task<List<NumericFieldData>> FetchaBloodGlucose(DateTime startDate, DateTime endDate);
    }

}
