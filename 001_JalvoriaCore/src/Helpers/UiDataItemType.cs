/*
 * Kinds of UI data item; Generic is 0 and so the default.
 */
namespace Jalvoria.Core.Helpers
{
    public enum UiDataItemType
    {
        Generic,
        Tracker,
        Device
    }
}
