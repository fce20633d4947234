namespace Jalvoria.Core.Models.Token
{
    /// <summary>
    /// The website access token, used as the WebViews' Pow cookie. AccressToken is spelled as
    /// IdentityService reads it, so the JSON key is accressToken.
    /// </summary>
    public class Token
    {
        public Token()
        {
            AccressToken = string.Empty;
        }

        public string AccressToken { get; set; }
    }
}
