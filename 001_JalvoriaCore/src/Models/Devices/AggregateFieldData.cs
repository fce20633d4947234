/*
 * Summary of one field over a span: min, max and average in a unit, with start and end dates and a
 * period label. Min, Max and Average start at 0, the dates at DateTime.MinValue and Period at
 * null.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class AggregateFieldData
    {
        public AggregateFieldData()
        {
            Id = string.Empty;
            Min = 0;
            Max = 0;
            Average = 0;
            Unit = string.Empty;
        }
        public string Id { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Average { get; set; }
        public string Unit { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Period { get; set; }
    }
}
