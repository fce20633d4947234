/*
 * Sync states of a linked device, with the first sync kept apart from later ones.
 */
namespace Jalvoria.Core.Helpers
{
    public enum AppDeviceStatus
    {
        None,
        Disconnected,
        Connected,
        SyncingFirstTime,
        Syncing
    }
}
