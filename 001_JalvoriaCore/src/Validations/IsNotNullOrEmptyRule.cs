/*
 * Passes when the value is there: a string that is not empty or blank, or any other non-null
 * value.
 */
namespace Jalvoria.Core.Validations
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value is string text)
            {
                return !string.IsNullOrWhiteSpace(text);
            }

            return value != null;
        }
    }
}
