/*
 * Kinds of user notification; Confirmation is 0 and thus the default value.
 */
namespace Jalvoria.Core.Converters
{
    public enum NotificationType
    {
        Confirmation,
        Notification,
        Success,
        Error,
        Warning
    }
}
