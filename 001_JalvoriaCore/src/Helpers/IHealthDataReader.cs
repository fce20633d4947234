/*
 * Fluent health data reader: DateRange returns a reader, so a range is set first and Read or
 * ReadAggregate is called on the result.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Generic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Helpers
{
    public interface IHealthDataReader
    {
        /// <summary>
        /// The result maps each requested type to its own task, so each type's data can be awaited
        /// separately.
        /// </summary>
        IReadOnlyDictionary<HealthDataType, Task<IEnumerable<HealthData>>> Read(params HealthDataType[] healthDataType);
        IReadOnlyDictionary<HealthDataType, Task<IEnumerable<AggregatedHealthData>>> ReadAggregate(AggregateTime aggregateTime, params HealthDataType[] healthDataType);
        IHealthDataReader DateRange(DateTime startDate, DateTime endDate);
        /// <summary>
        /// This overload also takes a list of time periods alongside the start and end dates.
        /// </summary>
        IHealthDataReader DateRange(DateTime startDate, DateTime endDate, List<TimePeriod> times);
    }
}
