/*
 * Declares a one-method contract, Clear(), taking no input and returning nothing.
 */
namespace Jalvoria.Core.Interfaces
{
    public interface IClearCookies
    {
        void Clear();
    }
}
