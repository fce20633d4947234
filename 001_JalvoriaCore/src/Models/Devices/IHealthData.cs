using System;

namespace Jalvoria.Core.Models.Devices
{
    public interface IHealthData
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
