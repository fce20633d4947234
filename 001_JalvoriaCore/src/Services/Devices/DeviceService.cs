/*
 * Wraps the device part of the web API. Each method builds a URL from the configured API endpoint
 * and the device base path, sends one request through the injected request provider with
 * token-based auth, and then copies the provider's HasError and Error onto this service. Callers
 * therefore await a method and then read HasError and Error here; each call overwrites them, so
 * they describe only the latest call. Fixed path parts go through UriBuilder.Path, while ids are
 * URL-encoded and appended after the builder's string form.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services.RequestProvider;

using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Devices
{
    public class DeviceService : BaseService, IDeviceService
    {
        /// <summary>
        /// Every request and its error state go through this one provider; the service keeps only
        /// the copied flags.
        /// </summary>
        private readonly IRequestProvider _requestProvider;

        public DeviceService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<List<CustomDevice>> GetAllDevices()
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // Setting Path replaces whatever path APIEndpoint held, so the result is the host plus
            // DeviceEndpointBase plus '/all'.
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/all";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.GetAsync<List<CustomDevice>>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<CustomDevice> GetDevice(string deviceId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase;
            // The id is appended after ToString, so WebUtility.UrlEncode controls its escaping: a
            // '/' inside it becomes %2F and a space becomes '+', keeping it one segment. For
            // example, id 'a/b' gives '{base}/a%2Fb'.
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(deviceId)}";

            var result = await _requestProvider.GetAsync<CustomDevice>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<SuccessStatus> AddDevice(string deviceId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/add";
            // Unlike GetDevice, the id is trimmed before encoding, so ' 42 ' is sent as '42'; a
            // null id throws before any request.
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(deviceId.Trim())}";

            // The body is an empty string, so the id in the path is the only data the server
            // receives.
            var result = await _requestProvider.PostAsync<SuccessStatus, string>(uriString, string.Empty, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task DeleteDevice(string deviceId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/delete";
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(deviceId.Trim())}";

            // DeleteAsync returns nothing, so success is known only from HasError after this
            // method completes.
            await _requestProvider.DeleteAsync(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<DeviceConnected> GetDeviceConnected(string deviceId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/device/connected";
            string uriString = builderCreated.ToString() + $"/{WebUtility.UrlEncode(deviceId)}";

            var result = await _requestProvider.GetAsync<DeviceConnected>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<SuccessStatus> SaveDeviceConnected(DeviceConnected deviceConnected)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // This is the same path as GetDeviceConnected, but the object goes in the POST body
            // rather than an id in the path.
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/device/connected";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.PostAsync<SuccessStatus, DeviceConnected>(uriString, deviceConnected, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<SuccessStatus> SyncHealthKit(UserHealthData userHealthData)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            // The HealthKit and Google Fit syncs differ only in this last path segment; both post
            // the same UserHealthData shape.
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/sync/healthkit";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.PostAsync<SuccessStatus, UserHealthData>(uriString, userHealthData, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<SuccessStatus> SyncGoogleFit(UserHealthData userHealthData)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase + "/userdata/sync/googlefit";
            string uriString = builderCreated.ToString();

            var result = await _requestProvider.PostAsync<SuccessStatus, UserHealthData>(uriString, userHealthData, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }

        public async Task<BooleanResult> IsSyncRunning(string deviceId)
        {
            var creationUri = GlobalSetting.Instance.APIEndpoint;
            var builderCreated = new UriBuilder(creationUri);
            builderCreated.Path = GlobalSetting.Instance.DeviceEndpointBase;
            // Here the fixed segments are appended after ToString along with the encoded id, so
            // they bypass UriBuilder's path handling; the result is
            // '{base}/userdata/device/sync-running/{id}'.
            string uriString = builderCreated.ToString() + $"/userdata/device/sync-running/{WebUtility.UrlEncode(deviceId)}";
            var result = await _requestProvider.GetAsync<BooleanResult>(uriString, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return result;
        }
    }
}
