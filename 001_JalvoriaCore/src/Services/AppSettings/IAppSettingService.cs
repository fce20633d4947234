using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Settings;

namespace Jalvoria.Core.Services.AppSettings
{
    /// <summary>
    /// App Settings, Default Values, Init Settings, Device Settings, and etc.
    /// </summary>
    public interface IAppSettingService : IBaseService
    {
        /// <summary>
        /// Gets Current App Settings (has server list, API - Urls, (client/patient, Settings, Security))
        /// </summary>
        /// <returns></returns>
        Task<AppSetting> GetAppSettings();

        /// <summary>
        /// Init Settings - (server list, timezone list)
        /// </summary>
        /// <returns></returns>
        Task<AppInitSetting> GetAppInitSettings();

        /// <summary>
        /// Get partner home page
        /// </summary>
        /// <returns></returns>
        Task<PartnerHomepage> GetPartnerHomepage();
    }
}
