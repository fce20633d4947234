/*
 * Kinds of success message; Generic is 0 and so the default.
 */
namespace Jalvoria.Core.Helpers
{
    public enum SuccessMessageType
    {
        Generic,
        Added,
        Removed,
        Updated
    }
}
