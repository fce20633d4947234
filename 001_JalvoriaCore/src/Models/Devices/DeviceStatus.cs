/*
 * Holds one device id, which starts as an empty string rather than null.
 */
namespace Jalvoria.Core.Models.Devices
{
    public class DeviceStatus
    {
        public DeviceStatus() {
            this.deviceId = string.Empty;
        }
        public string deviceId { get; set; }
    }
}
