/*
 * Entry point to the platform health service: check availability and per-type support, request or
 * check permissions for given types, then take a reader from DataReader.
 */
using Jalvoria.Core.Models;
using System.Threading.Tasks;

namespace Jalvoria.Core.Helpers
{
    public interface IHealthService
    {
        bool IsAvailable();

        /// <summary>
        /// These three members cover Google Play services and Google Fit.
        /// </summary>
        bool CheckGooglePlayServicesStatus();

        bool IsGooglefitInstalled();

        bool IsDataTypeAvailable(HealthDataType healthDataType);

        Task<bool> RequestPermissionAsync(params HealthDataType[] dataTypes);

        bool IsPermissionGivenAsync(params HealthDataType[] dataTypes);

        IHealthDataReader DataReader();

        void PromptInstallGoogleFit();
    }
}
