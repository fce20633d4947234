/*
 * Passes when the value's text is an acceptable password: at least 8 characters,
 * with at least one letter and one digit.
 */
using System.Linq;

namespace Jalvoria.Core.Validations
{
    public class IsPasswordValidRule<T> : IValidationRule<T>
    {
        private const int MinimumLength = 8;

        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            var text = value?.ToString();

            return text != null
                && text.Length >= MinimumLength
                && text.Any(char.IsLetter)
                && text.Any(char.IsDigit);
        }
    }
}
