/*
 * Presence states for an avatar; Offline has value 0, so it is the default.
 */
namespace Jalvoria.Core.Controls
{
    public enum AvatarStatus
    {
        Offline,
        Online,
        Away,
        Busy
    }
}
