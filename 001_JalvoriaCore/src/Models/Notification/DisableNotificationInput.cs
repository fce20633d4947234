namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// A reminder the user switched off on the My Reminders page, named by its record and type.
    /// </summary>
    public class DisableNotificationInput
    {
        public DisableNotificationInput()
        {
            RecordId = string.Empty;
        }

        public string RecordId { get; set; }
        public DataType Type { get; set; }
    }
}
