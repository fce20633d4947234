using System;

namespace Jalvoria.Core.Models.Token
{
    /// <summary>
    /// The reply of the /token call (password and refresh grants). ExpiryDate is when the access
    /// token must be refreshed; the client id and key pairs replace the ones the app was built
    /// with. userId is spelled in lower camel case, as LoginHelper reads it.
    /// </summary>
    public class UserToken
    {
        public UserToken()
        {
            AccessToken = string.Empty;
            RefreshToken = string.Empty;
            userId = string.Empty;
            AppId = string.Empty;
            AppName = string.Empty;
            IosClientId = string.Empty;
            IosClientApiKey = string.Empty;
            AndroidClientId = string.Empty;
            AndroidClientApiKey = string.Empty;
        }

        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string userId { get; set; }
        public string AppId { get; set; }
        public string AppName { get; set; }
        public string IosClientId { get; set; }
        public string IosClientApiKey { get; set; }
        public string AndroidClientId { get; set; }
        public string AndroidClientApiKey { get; set; }
    }
}
