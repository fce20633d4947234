/*
 * Step readings with connection and last-sync state; Steps starts null until a caller assigns a
 * list.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Devices
{
    public class DeviceSteps
    {
        public DeviceSteps() { }
        public List<NumericFieldData> Steps { get; set; }
        public bool IsConnected { get; set; }
        public DateTime? LastSynceDate { get; set; }
    }
}
