/*
 * The outer interface has no members of its own; the nested ITokenReader declares an async read of an
 * OAuth token response.
 */
using Google.Apis.Auth.OAuth2.Responses;
using System.Threading.Tasks;

namespace Jalvoria.Core.Helpers
{
    public interface IGoogleAccessTokenReader
    {
        public interface ITokenReader
        {
            Task<TokenResponse> GetOrNullAsync();
        }
    }
}
