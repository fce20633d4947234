/*
 * Callback contract that receives each JavaScript call as a single raw string.
 */
namespace Jalvoria.Core.Interfaces
{
    public interface IJavaScriptHandler
    {
        void OnJavaScriptCall(string data);
    }
}
