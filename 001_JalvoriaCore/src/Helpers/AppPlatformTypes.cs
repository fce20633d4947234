/*
 * Platform a client runs on, with explicit numbers; None is 0 and so the default.
 */
namespace Jalvoria.Core.Helpers
{
    public enum AppPlatformTypes
    {
        None = 0,
        JavaScript = 1,
        Android = 2,
        IOS = 3,
        Website = 4
    }
}
