/*
 * Device contract. It lists devices, fetches, adds and deletes one by id, and reads and saves each
 * device's connection record. It pushes a UserHealthData batch through one of two
 * platform-specific sync calls, and asks whether a sync is still running for a device.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.Services.Devices
{
    public interface IDeviceService : IBaseService
    {
        Task<List<CustomDevice>> GetAllDevices();
        Task<CustomDevice> GetDevice(string deviceId);
        Task<SuccessStatus> AddDevice(string deviceId);
        Task DeleteDevice(string deviceId);

        Task<DeviceConnected> GetDeviceConnected(string deviceId);
        Task<SuccessStatus> SaveDeviceConnected(DeviceConnected deviceConnected);

        Task<SuccessStatus> SyncHealthKit(UserHealthData userHealthData);
        Task<SuccessStatus> SyncGoogleFit(UserHealthData userHealthData);
        Task<BooleanResult> IsSyncRunning(string deviceId);
    }
}
