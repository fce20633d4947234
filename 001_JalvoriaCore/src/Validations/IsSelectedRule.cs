/*
 * Passes when the value is true, e.g. a box that must be ticked (all terms accepted). Anything
 * else fails.
 */
namespace Jalvoria.Core.Validations
{
    public class IsSelectedRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return value is bool selected && selected;
        }
    }
}
