/*
 * Single-value health reading over a start-to-end span, with a UserEntered flag.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    public class HealthData : IHealthData
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double Value { get; set; }
        public bool UserEntered { get; set; }
    }
}
