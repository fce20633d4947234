/*
 * Aggregate record implementing IHealthData; its nullable Max, Min, Sum and Average stay null when
 * unset, so null rather than zero marks a missing value.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class AggregatedHealthData : IHealthData
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Period { get; set; }
        public double? Max { get; set; }
        public double? Min { get; set; }
        public double? Sum { get; set; }
        public double? Average { get; set; }

    }
}
