/*
 * Shared StartDate and EndDate pair, so callers can treat any implementing health-data record as a
 * time span.
 */
using System;

namespace Jalvoria.Core.Models.Devices
{
    /// <summary>
    /// For JalvoRia Core > Devices > UserHealthData - only use in core, mobile app, and website, DO NOT USE THIS INTERFACE FOR STEPCOUNT, STEPCOUNTAggregate
    /// </summary>
    public interface IHealthData
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
