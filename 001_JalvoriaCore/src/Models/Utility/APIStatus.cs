/*
 * Whether the API is in maintenance mode, with a message; Message starts empty.
 */
namespace Jalvoria.Core.Models.Utility
{
    public class APIStatus
    {
        public APIStatus()
        {
            Message = string.Empty;
        }

        public bool MaintenanceMode { get; set; }
        public string Message { get; set; }
    }
}
