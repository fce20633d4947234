/*
 * Sign-in contract: Authorise exchanges credentials for a UserToken; refresh, website token,
 * storage and logout complete it.
 */
using System.Threading.Tasks;
using Jalvoria.Core.Models.Token;

namespace Jalvoria.Core.Services.Identity
{
    public interface IIdentityService : IBaseService
    {
        Task<UserToken> Authorise(string username, string password);
        Task RefreshToken();
        Task GetWebsiteAccessToken();
        void SetTokenAsSettings(UserToken token);
        void Logout();
    }
}
