namespace Jalvoria.Core.Models
{
    /// <summary>
    /// The error every service exposes after a call: an application error parsed from the
    /// {"Error":{...}} body, the code mapped from an OAuth error, or the HTTP status with the raw
    /// body as description.
    /// </summary>
    public class CustomError
    {
        public CustomError()
        {
            ErrorDescription = string.Empty;
        }

        public int ErrorCode { get; set; }
        public string ErrorDescription { get; set; }
    }
}
