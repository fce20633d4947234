/*
 * Declares a single settable IsValid flag for objects that carry validity.
 */
namespace Jalvoria.Core.Validations
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
