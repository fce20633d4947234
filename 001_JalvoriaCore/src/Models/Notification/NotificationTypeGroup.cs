using System.Collections.Generic;

namespace Jalvoria.Core.Models.Notification
{
    public class NotificationTypeGroup
    {
        public NotificationTypeGroup()
        {
            Name = string.Empty;
            Items = new List<NotificationTypeGroupItem>();
        }

        public string Name { get; set; }
        public List<NotificationTypeGroupItem> Items { get; set; }

        /// <summary>
        /// Set by the app on the last group of the list; not part of the server's reply.
        /// </summary>
        public bool IsLast { get; set; }
    }
}
