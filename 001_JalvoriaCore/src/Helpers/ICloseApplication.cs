/*
 * Contract that platform code implements to quit the running app on request.
 */
namespace Jalvoria.Core.Helpers
{
    public interface ICloseApplication
    {
        void QuitApp();
    }
}
