/*
 * Contract for platform code that hides the on-screen keyboard.
 */
namespace Jalvoria.Core.Helpers
{
    public interface IKeyboardDismissalHelper
    {
        void DismissKeyboard();
    }
}
