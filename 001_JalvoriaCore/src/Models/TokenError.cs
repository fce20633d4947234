namespace Jalvoria.Core.Models
{
    /// <summary>
    /// The body of a 401 or 403 reply. Error is the OAuth error name that RequestProvider maps to a
    /// login error code. Keys are matched to the property names ignoring case, so the description
    /// comes from an errorDescription key; an OAuth-style error_description key is not read.
    /// </summary>
    public class TokenError
    {
        public TokenError()
        {
            Error = string.Empty;
            ErrorDescription = string.Empty;
        }

        public string Error { get; set; }
        public string ErrorDescription { get; set; }
    }
}
