namespace Jalvoria.Core.Models.Utility
{
    /// <summary>
    /// Sent by EventLogHelper to report an app error; Message is an HTML text.
    /// </summary>
    public class Feedback
    {
        public Feedback()
        {
            Message = string.Empty;
        }

        public string Message { get; set; }
    }
}
